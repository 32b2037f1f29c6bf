using System;
using System.Runtime.InteropServices;
using Devart.Data.SQLite;
using System.ComponentModel;
using System.Runtime.Serialization;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    [ComVisible(true)]
    [DataContract(IsReference = true)]
    public class belravelHistoryEntry
    {
        #region CORE

        public belravelHistoryData ParentHistoryData { get; set; }

        public belravelHistoryData Parent
        {
            get { return this.ParentHistoryData; }
            set { this.ParentHistoryData = value; }
        }

        public belravelHistoryEntry() { }

        public void Delete()
        {
            this.ParentHistoryData.RemoveHistoryEntry(this);
        }

        public belravelHistoryEntry Clone()
        {
            return new belravelHistoryEntry()
            {
                Context = this.Context.Clone(),
                Identifier = this.Identifier,
                Source = this.Source,
                Area = this.Area,
                Action = this.Action,
                OldValue = this.OldValue,
                NewValue = this.NewValue,
                TargetElementString = this.TargetElementString,
                TargetElementType = this.TargetElementType,
                Created = this.Created,
                Modified = this.Modified,
                Creator = this.Creator,
                Modifier = this.Modifier,
                Comment = this.Comment
            };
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

        #endregion

        #region Comment

        private BindingList<belravelElementHistory> _CommentHistory;
        public BindingList<belravelElementHistory> CommentHistory
        {
            get
            {
                if (this._CommentHistory == null)
                {
                    this._CommentHistory = new BindingList<belravelElementHistory>();
                }
                return this._CommentHistory;
            }
        }

        [DataMember(Name = "Comment")]
        private string _Comment;
        public string Comment
        {
            get { return this._Comment; }
            set
            {
                if (this._Comment != value)
                {
                    if (this.Context.State == belravelObjectStates.Unchanged)
                    {
                        this.Context.State = belravelObjectStates.Modified;
                        this.CommentHistory.Add(new belravelElementHistory(this._Comment));
                    }
                    this.OnCommentChanged(new PropertyChangedEventArgs(_Comment, value, this));
                    this._Comment = value;
                }
            }
        }
        protected void OnCommentChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler CommentChanged = this.CommentChanged;
            if (CommentChanged != null)
            {
                CommentChanged(this, e);
            }
            ObjectChangedEventHandler ObjectChanged = this.ObjectChanged;
            if (ObjectChanged != null)
            {
                ObjectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }
        public event PropertyChangedEventHandler CommentChanged;

        #endregion

        #region Action

        public void SetActionKey(string ActionKey)
        {
            string[] Split = ActionKey.Split(new string[] { "::" }, StringSplitOptions.None);
        }

        #endregion

        #region Context
        public event ObjectChangedEventHandler ObjectChanged;
        [DataMember(Name = "Context")]
        private belravelObjectContext _Context;
        public belravelObjectContext Context
        {
            get
            {
                if (this._Context == null)
                {
                    this._Context = new belravelObjectContext();
                }
                return this._Context;
            }

            private set
            {
                this._Context = value;
            }
        }
        #endregion
    }
}
