/*
 * Pairs a name with a sort direction. Both are set by the constructor and can be changed later,
 * and IsValid is true only when the name is neither null nor empty.
 */
namespace ActiveRoles.Common.Services
{
	public class WorkflowObjectSortKey
	{
		private string _name;

		private WorkflowObjectSortDirection _direction;

		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;
			}
		}

		public WorkflowObjectSortDirection Direction
		{
			get
			{
				return this._direction;
			}
			set
			{
				this._direction = value;
			}
		}

		public WorkflowObjectSortKey(string name, WorkflowObjectSortDirection direction)
		{
			this._name = name;
			this._direction = direction;
		}

		public bool IsValid()
		{
			return !string.IsNullOrEmpty(this._name);
		}
	}
}
