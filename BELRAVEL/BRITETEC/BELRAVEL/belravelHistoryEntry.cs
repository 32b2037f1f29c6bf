/*
 * Records a single change: its source, area and action, old and new values, the target element,
 * and the process-flow document, calculation and users it refers to. Comment edits go through the
 * shared object context, which is marked Modified on the first change while the prior comment is
 * saved into CommentHistory; CommentChanged and ObjectChanged are then raised. Clone copies the
 * fields into a new entry that belongs to no history data.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;
using System.ComponentModel;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    public partial class belravelHistoryEntry
    {
        [DataMember(Name = "Context")]
        private belravelObjectContext _Context;
        public belravelHistoryData ParentHistoryData { get; set; }

        public belravelHistoryEntry() { }

        /// <summary>
        /// Hands removal to the owning history data, which drops this entry from its list;
        /// ParentHistoryData must be set, or this throws.
        /// </summary>
        public void Delete()
        {
            ParentHistoryData.RemoveHistoryEntry(this);
        }
        public belravelHistoryEntry Clone()
        {
            // The copy has no ParentHistoryData, and CommentHistory is not carried over.
            belravelHistoryEntry newEntry = new belravelHistoryEntry();
            // Only Context is deep-copied; OldValue, NewValue and the document, calculation and
            // user objects are the same instances as in the source entry.
            newEntry.Context = this.Context.Clone();
            newEntry.Identifier = this.Identifier;
            newEntry.Source = this.Source;
            newEntry.Area = this.Area;
            newEntry.Action = this.Action;
            newEntry.OldValue = this.OldValue;
            newEntry.NewValue = this.NewValue;
            newEntry.TargetElementString = this.TargetElementString;
            newEntry.TargetElementType = this.TargetElementType;
            newEntry.TargetElementIdentifier = this.TargetElementIdentifier;
            newEntry.ProcessFlowId = this.ProcessFlowId;
            newEntry.ProcessFlowDocument = this.ProcessFlowDocument;
            newEntry.ProcessFlowDocumentId = this.ProcessFlowDocumentId;
            newEntry.ProcessFlowCalculation = this.ProcessFlowCalculation;
            newEntry.ProcessFlowCalculationId = this.ProcessFlowCalculationId;
            newEntry.ProcessFlowUserCreated = this.ProcessFlowUserCreated;
            newEntry.ProcessFlowUserModified = this.ProcessFlowUserModified;
            newEntry.Created = this.Created;
            newEntry.Modified = this.Modified;
            newEntry.Creator = this.Creator;
            newEntry.Modifier = this.Modifier;
            newEntry.Comment = this.Comment;
            return newEntry;
        }

        [DataMember]
        public int Identifier { get; set; }
        [DataMember]
        public belravelHistorySource Source { get; set; }
        [DataMember]
        public belravelHistoryArea Area { get; set; }
        [DataMember]
        public belravelHistoryAction Action { get; set; }
        [DataMember]
        public object OldValue { get; set; }
        [DataMember]
        public object NewValue { get; set; }
        [DataMember]
        public string TargetElementType { get; set; }
        [DataMember]
        public string TargetElementString { get; set; }
        [DataMember]
        public string TargetElementIdentifier { get; set; }
        [DataMember]
        public DateTime Created { get; set; }
        [DataMember]
        public string Creator { get; set; }
        [DataMember]
        public DateTime Modified { get; set; }
        [DataMember]
        public string Modifier { get; set; }
        [DataMember]
        public int ProcessFlowId { get; set; }
        [DataMember]
        public Document ProcessFlowDocument { get; set; }
        [DataMember]
        public int ProcessFlowDocumentId { get; set; }
        [DataMember]
        public Calculation ProcessFlowCalculation { get; set; }
        [DataMember]
        public int ProcessFlowCalculationId { get; set; }
        [DataMember]
        public User ProcessFlowUserCreated { get; set; }
        [DataMember]
        public User ProcessFlowUserModified { get; set; }

        [DataMember(Name = "Comment")]
        private string _Comment;
        public string Comment
        {
            get { return _Comment; }
            set
            {
                // Assigning the current value again does nothing: no state change, history record
                // or event.
                if (this._Comment != value)
                {
                    // Only a change away from Unchanged adds history, so setting "a" then "b" on
                    // an unchanged entry stores one item, holding the original comment.
                    if (this.Context.State == belravelObjectStates.Unchanged)
                    {
                        this.Context.State = belravelObjectStates.Modified;
                        CommentHistory.Add(new belravelElementHistory(_Comment));
                    }
                    // The event fires before the field is written, so handlers reading Comment
                    // still see the old value; the new one is in the event arguments.
                    OnCommentChanged(new PropertyChangedEventArgs(this._Comment, value, this));
                    this._Comment = value;
                }
            }
        }
        private BindingList<belravelElementHistory> _CommentHistory;

        public event PropertyChangedEventHandler CommentChanged;
        protected void OnCommentChanged(PropertyChangedEventArgs e)
        {
            if (CommentChanged != null)
                CommentChanged(this, e);
            // ObjectChanged is copied to a local so the null check and the call use the same
            // delegate; it fires after CommentChanged and carries the object from the event
            // arguments.
            var objectChanged = ObjectChanged;
            if (objectChanged != null)
                objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
        }
        public void SetActionKey(string ActionKey)
        {
            string[] ActionKeys = ActionKey.Split(new string[] { "::" }, StringSplitOptions.None);
        }

        public event ObjectChangedEventHandler ObjectChanged;
    }
}
