using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;
using System.ComponentModel;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    [ComVisible(true)]
    public class belravelFinance
    {
        public belravelHead ParentHead { get; set; }
        public belravelHead Parent { get { return ParentHead; } set { ParentHead = value; } }
        private belravelObjectContext _Context;
        public belravelObjectContext Context
        {
            get
            {
                if (this._Context == null)
                    this._Context = new belravelObjectContext();
                return _Context;
            }
            private set { _Context = value; }
        }

        public belravelFinance() { }

        public void Delete()
        {
            ParentHead.ClearFinance();
        }
        public belravelFinance Clone()
        {
            belravelFinance r = new belravelFinance();
            r.Currency = this.Currency;
            r.VAT = this.VAT;
            r.SetVATs(this.VATs.ToArray());
            r.SetCurrencies(this.Currencies.ToArray());
            r.SetPricelistCurrency(this.PricelistCurrency);
            return r;
        }

        public BindingList<belravelElementHistory> CurrencyHistory
        {
            get
            {
                if (_CurrencyHistory == null)
                    _CurrencyHistory = new BindingList<belravelElementHistory>();
                return _CurrencyHistory;
            }
        }
        private string _Currency;
        public string Currency
        {
            get { return _Currency; }
            set
            {
                if (this._Currency != value)
                {
                    if (this.Context.State == belravelObjectStates.Unchanged)
                    {
                        this.Context.State = belravelObjectStates.Modified;
                        CurrencyHistory.Add(new belravelElementHistory(_Currency));
                    }
                    OnCurrencyChanged(new PropertyChangedEventArgs(this._Currency, value, this));
                    this._Currency = value;
                }
            }
        }
        private BindingList<belravelElementHistory> _CurrencyHistory;

        public event PropertyChangedEventHandler CurrencyChanged;
        protected void OnCurrencyChanged(PropertyChangedEventArgs e)
        {
            if (CurrencyChanged != null)
                CurrencyChanged(this, e);
            var myevt = ObjectChanged;
            if (myevt != null)
                myevt(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public BindingList<belravelElementHistory> VATHistory
        {
            get
            {
                if (_VATHistory == null)
                    _VATHistory = new BindingList<belravelElementHistory>();
                return _VATHistory;
            }
        }
        private decimal? _VAT;
        public decimal? VAT
        {
            get { return _VAT; }
            set
            {
                if ((this._VAT != value) | (!this._VAT.Equals(value)))
                {
                    if (this.Context.State == belravelObjectStates.Unchanged)
                    {
                        this.Context.State = belravelObjectStates.Modified;
                        VATHistory.Add(new belravelElementHistory(_VAT));
                    }
                    OnVATChanged(new PropertyChangedEventArgs(this._VAT, value, this));
                    this._VAT = value;
                }
            }
        }
        private BindingList<belravelElementHistory> _VATHistory;

        public event PropertyChangedEventHandler VATChanged;
        protected void OnVATChanged(PropertyChangedEventArgs e)
        {
            if (VATChanged != null)
                VATChanged(this, e);
            var myevt = ObjectChanged;
            if (myevt != null)
                myevt(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        private List<decimal> _VATs;
        public IList<decimal> VATs
        {
            get
            {
                if (_VATs == null)
                    _VATs = new List<decimal>();
                return _VATs.AsReadOnly();
            }
        }
        public bool SetVATs(List<decimal> VATs)
        {
            try
            {
                this._VATs = VATs;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public bool SetVATs(IEnumerable<decimal> VATs)
        {
            try
            {
                this._VATs = new List<decimal>();
                this._VATs.AddRange(VATs);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private List<string> _Currencies;
        public IList<string> Currencies
        {
            get
            {
                if (_Currencies == null)
                    _Currencies = new List<string>();
                return _Currencies.AsReadOnly();
            }
        }
        public bool SetCurrencies(List<string> Currencies)
        {
            try
            {
                this._Currencies = Currencies;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public bool SetCurrencies(IEnumerable<string> Currencies)
        {
            try
            {
                this._Currencies = new List<string>();
                this._Currencies.AddRange(Currencies);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private string _PricelistCurrency;
        public string PricelistCurrency { get { return _PricelistCurrency; } }
        public bool SetPricelistCurrency(string PricelistCurrency)
        {
            try
            {
                this._PricelistCurrency = PricelistCurrency;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public decimal PurchaseValueTotal { get; set; }
        public decimal PositionGrossPriceTotal { get; set; }
        public decimal PositionNetPriceTotal { get; set; }
        public decimal ValueOfGoods { get; set; }

        public event ObjectChangedEventHandler ObjectChanged;
    }
}
