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

        public void Delete()
        {
            ParentHistoryData.RemoveHistoryEntry(this);
        }
        public belravelHistoryEntry Clone()
        {
            belravelHistoryEntry r = new belravelHistoryEntry();
            r.Context = this.Context.Clone();
            r.Identifier = this.Identifier;
            r.Source = this.Source;
            r.Area = this.Area;
            r.Action = this.Action;
            r.OldValue = this.OldValue;
            r.NewValue = this.NewValue;
            r.TargetElementString = this.TargetElementString;
            r.TargetElementType = this.TargetElementType;
            r.TargetElementIdentifier = this.TargetElementIdentifier;
            r.ProcessFlowId = this.ProcessFlowId;
            r.ProcessFlowDocument = this.ProcessFlowDocument;
            r.ProcessFlowDocumentId = this.ProcessFlowDocumentId;
            r.ProcessFlowCalculation = this.ProcessFlowCalculation;
            r.ProcessFlowCalculationId = this.ProcessFlowCalculationId;
            r.ProcessFlowUserCreated = this.ProcessFlowUserCreated;
            r.ProcessFlowUserModified = this.ProcessFlowUserModified;
            r.Created = this.Created;
            r.Modified = this.Modified;
            r.Creator = this.Creator;
            r.Modifier = this.Modifier;
            r.Comment = this.Comment;
            return r;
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
                if (this._Comment != value)
                {
                    if (this.Context.State == belravelObjectStates.Unchanged)
                    {
                        this.Context.State = belravelObjectStates.Modified;
                        CommentHistory.Add(new belravelElementHistory(_Comment));
                    }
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
            var myevt = ObjectChanged;
            if (myevt != null)
                myevt(this, new ObjectChangedEventArgs(e.belravelObject));
        }
        public void SetActionKey(string ActionKey)
        {
            string[] ActionKeys = ActionKey.Split(new string[] { "::" }, StringSplitOptions.None);
        }

        public event ObjectChangedEventHandler ObjectChanged;
    }
}
