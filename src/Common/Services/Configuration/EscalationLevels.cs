/*
 * Holds escalation levels and treats LevelNumber as their identity. Add removes any level that
 * already has the new item's number before appending the new one, so levels added through Add
 * never share a number. GetLevel finds a level by scanning for that number.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ActiveRoles.Common.Services.Configuration
{
	/// <summary>Represents the collection of escalation levels.
	/// </summary>
	public class EscalationLevels: ICollection<EscalationLevel>
	{
		#region Public methods

		public EscalationLevel GetLevel(int levelNumber)
		{
			// Negative numbers return null without scanning the list.
			if (levelNumber < 0)return null;
			
			EscalationLevel result = null;
			
			foreach (EscalationLevel level in _levels)
			{
				// There is no break, so the last match wins; because Add keeps numbers unique, at
				// most one level matches.
				if (level.LevelNumber == levelNumber) result = level;
			}
			
			return result;
		}

		#endregion

		#region ICollection<EscalationLevel> Members

		public void Add(EscalationLevel item)
		{
			if (item == null)
			    throw new NullReferenceException("EscalationLevel");

			// Replacing a level also moves it to the end: adding a new level 2 to levels [1, 2, 3]
			// gives [1, 3, 2].
			EscalationLevel existingLevel = GetLevel(item.LevelNumber);
			
			if (existingLevel != null)
				Remove(existingLevel);
			
			_levels.Add(item);
		}

		public void Clear()
		{
			_levels.Clear();
		}

		public bool Contains(EscalationLevel item)
		{
            if (item == null)
                throw new NullReferenceException("EscalationLevel");

			// Matches the item itself, not its LevelNumber as Add and GetLevel do.
			return _levels.Contains(item);
		}

		public void CopyTo(EscalationLevel[] array, int arrayIndex)
		{
			_levels.CopyTo(array, arrayIndex);
		}

		public int Count
		{
			get { return _levels.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public bool Remove(EscalationLevel item)
		{
            if (item == null)
                throw new NullReferenceException("EscalationLevel");

			return _levels.Remove(item);
		}

		#endregion

		#region IEnumerable<EscalationLevel> Members

		public IEnumerator<EscalationLevel> GetEnumerator()
		{
			return _levels.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion

		#region Private data members

		private readonly System.Collections.ObjectModel.Collection<EscalationLevel>
			_levels = new System.Collections.ObjectModel.Collection<EscalationLevel>();

		#endregion
	}
}
