using System;
using System.Collections.ObjectModel;
using System.Security.Principal;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{

	/// <summary>
	/// A data structure that pairs initiator and scope filters.
	/// </summary>
	public class InitiatorAndScopeFilter
	{
		/// <summary>
		/// Constructs an InitiatorAndScopeFilter instance
		/// </summary>
		public InitiatorAndScopeFilter()
		{
		}

		/// <summary>
		/// Constructs an InitiatorAndScopeFilter instance with the given
		/// initiator and scope.
		/// </summary>
		/// <param name="initiator">The initiator filter</param>
		/// <param name="scope">The scope filter</param>
		public InitiatorAndScopeFilter(InitiatorFilter initiator, ScopeFilter scope)
		{
			_initiator = initiator;
			_scope = scope;
		}

		/// <summary>
		/// Gets/sets the initiator filter.
		/// </summary>
		public InitiatorFilter Initiator
		{
			get { return _initiator; }
			set { _initiator = value; }
		}

		/// <summary>
		/// Gets/sets the scope filter.
		/// </summary>
		public ScopeFilter Scope
		{
			get { return _scope; }
			set { _scope = value; }
		}

		private InitiatorFilter _initiator;
		private ScopeFilter _scope;
	}

	/// <summary>
	/// The strongly typed collection of InitiatorAndScopeFilter items
	/// </summary>
	public class InitiatorAndScopeFilterCollection : Collection<InitiatorAndScopeFilter>
	{
		/// <remarks/>
		public InitiatorAndScopeFilterCollection()
		{
		}

		/// <remarks/>
		protected override void InsertItem(int index, InitiatorAndScopeFilter item)
		{
			// Null entries are rejected on both insert and replace, so consumers can iterate
			// without null checks.
			ExceptionHelpers.ThrowIfNull(item, "item");
			base.InsertItem(index, item);
		}

		/// <remarks/>
		protected override void SetItem(int index, InitiatorAndScopeFilter item)
		{
			ExceptionHelpers.ThrowIfNull(item, "item");
			base.SetItem(index, item);
		}

		/// <summary>
		/// A convenience method to add a new InitiatorAndScopeFilter item based
		/// upon the given initiator SID and scope Guid.
		/// </summary>
		public void Add(SecurityIdentifier initiator, Guid container)
		{
			// The convenience form always pairs a SID initiator with an include-container scope.
			base.Add(new InitiatorAndScopeFilter(
				new SecurityIdentifierInitiatorFilter(initiator),
				new IncludeContainerScopeFilter(container)));
		}
	}
}
