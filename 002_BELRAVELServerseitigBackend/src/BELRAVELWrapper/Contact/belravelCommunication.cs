using System;
using System.ComponentModel;
using System.Runtime.Serialization;

// Notwendig um das .NET Framework in COM Portieren zu können
using System.Runtime.InteropServices;


namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    [ComVisible(true)]
    [DataContract(IsReference = true)]
    public class belravelCommunication
    {
        public event ObjectChangedEventHandler ObjectChanged;

        [DataMember(Name = "ParentContact")]
        public belravelContact ParentContact { get; set; }

        public belravelContact Parent
        {
            get { return ParentContact; }
            set { ParentContact = value; }
        }

        public belravelCommunication()
        {
        }

        public belravelCommunication(belravelComTypes Type, string Value)
            : this()
        {
            this.Type = Type;
            this.Value = Value;
        }

        public void Delete()
        {
            ParentContact.RemoveCommunication(this);
        }

        public belravelCommunication Clone()
        {
            return new belravelCommunication
            {
                Context = this.Context.Clone(),
                DatabaseID = this.DatabaseID,
                Type = this.Type,
                Value = this.Value
            };
        }

        public string GetDescription()
        {
            return "[" + Enum.GetName(typeof(belravelComTypes), Type) + "]: " + Value;
        }

        [DataMember(Name = "Type")]
        private belravelComTypes _Type;
        private BindingList<belravelElementHistory> _TypeHistory;
        public BindingList<belravelElementHistory> TypeHistory
        {
            get
            {
                if (_TypeHistory == null)
                {
                    _TypeHistory = new BindingList<belravelElementHistory>();
                }
                return _TypeHistory;
            }
        }
        public belravelComTypes Type
        {
            get { return _Type; }
            set
            {
                if (_Type != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        TypeHistory.Add(new belravelElementHistory(_Type));
                    }
                    OnTypeChanged(new PropertyChangedEventArgs(_Type, value, this));
                    _Type = value;
                }
            }
        }

        protected void OnTypeChanged(PropertyChangedEventArgs e)
        {
            if (TypeChanged != null)
            {
                TypeChanged(this, e);
            }
            if (ObjectChanged != null)
            {
                ObjectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }
        public event PropertyChangedEventHandler TypeChanged;

        [DataMember(Name = "Value")]
        private string _Value;
        private BindingList<belravelElementHistory> _ValueHistory;
        public BindingList<belravelElementHistory> ValueHistory
        {
            get
            {
                if (_ValueHistory == null)
                {
                    _ValueHistory = new BindingList<belravelElementHistory>();
                }
                return _ValueHistory;
            }
        }
        public string Value
        {
            get { return _Value; }
            set
            {
                if (_Value != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        ValueHistory.Add(new belravelElementHistory(_Value));
                    }
                    OnValueChanged(new PropertyChangedEventArgs(_Value, value, this));
                    _Value = value;
                }
            }
        }

        protected void OnValueChanged(PropertyChangedEventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
            if (ObjectChanged != null)
            {
                ObjectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }
        public event PropertyChangedEventHandler ValueChanged;

        public int DatabaseID { get; set; }

        [DataMember(Name = "Context")]
        private belravelObjectContext _Context;
        public belravelObjectContext Context
        {
            get
            {
                if (_Context == null)
                {
                    _Context = new belravelObjectContext();
                }
                return _Context;
            }
            private set
            {
                _Context = value;
            }
        }
    }
}
