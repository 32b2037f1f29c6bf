/*
 * Holds the financial data of a head: currency, VAT rate, the allowed VAT rates and currencies,
 * the pricelist currency and several totals. Currency and VAT use change-tracking setters that
 * switch the lazily created context to Modified on the first change, keep the old value in a
 * history list, then raise the property event followed by ObjectChanged. The lists and the
 * pricelist currency change only through Set methods that report failure as false, and the list
 * getters hand out read-only views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.ComponentModel;


namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    /// <summary>
    /// Liste der Finance
    /// </summary>
    [ComVisible(true)]
    public class belravelFinance
    {
        #region CORE

        public event ObjectChangedEventHandler ObjectChanged;
        private belravelObjectContext _Context;
        
        public belravelHead ParentHead { get; set; }

        public belravelHead Parent
        {
            get { return this.ParentHead; }
            set { this.ParentHead = value; }
        }

        public belravelFinance() { }

        /// <summary>
        /// Requires ParentHead; without it the call throws NullReferenceException. Removal itself
        /// is left to the head's ClearFinance.
        /// </summary>
        public void Delete()
        {
            this.ParentHead.ClearFinance();
        }

        /// <summary>
        /// The clone gets its own new context, empty histories, no parent and zero totals. ToArray
        /// makes the IEnumerable overloads apply, so the clone receives list copies rather than
        /// shared lists.
        /// </summary>
        public belravelFinance Clone()
        {
            belravelFinance Clone = new belravelFinance();
            Clone.Currency = this.Currency;
            Clone.VAT = this.VAT;
            Clone.SetVATs(this.VATs.ToArray());
            Clone.SetCurrencies(this.Currencies.ToArray());
            Clone.SetPricelistCurrency(this.PricelistCurrency);
            return Clone;
        }

        /// <summary>
        /// Created on first read, so the setters' State checks never meet a null context.
        /// </summary>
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

        #region Currency
        
        /// <summary>
        /// Gains one entry, the replaced value, for each change made while the context reads
        /// Unchanged.
        /// </summary>
        private BindingList<belravelElementHistory> _CurrencyHistory;
        public BindingList<belravelElementHistory> CurrencyHistory
        {
            get
            {
                if (this._CurrencyHistory == null)
                {
                    this._CurrencyHistory = new BindingList<belravelElementHistory>();
                }
                return this._CurrencyHistory;
            }
        }
        private string _Currency;
        public string Currency
        {
            get { return this._Currency; }
            set
            {
                // Re-assigning the current value returns early, with no event and no history.
                if (this._Currency != value)
                {
                    // Only a change from Unchanged is recorded, and it also sets Modified, so
                    // later changes leave no entry. Example: with an Unchanged context, setting a
                    // null currency to a code stores an entry holding null.
                    if (this.Context.State == belravelObjectStates.Unchanged)
                    {
                        this.Context.State = belravelObjectStates.Modified;
                        this.CurrencyHistory.Add(new belravelElementHistory(this._Currency));
                    }
                    // The event fires before the field is written, so a handler reading Currency
                    // still sees the old value and gets the new one from e.NewValue.
                    this.OnCurrencyChanged(new PropertyChangedEventArgs(_Currency, value, this));
                    this._Currency = value;
                }
            }
        }
        protected void OnCurrencyChanged(PropertyChangedEventArgs e)
        {
            // The local copy guards against a handler being removed between the null check and the
            // call.
            PropertyChangedEventHandler CurrencyChanged = this.CurrencyChanged;
            if (CurrencyChanged != null)
            {
                CurrencyChanged(this, e);
            }
            ObjectChangedEventHandler ObjectChanged = this.ObjectChanged;
            if (ObjectChanged != null)
            {
                ObjectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }
        public event PropertyChangedEventHandler CurrencyChanged;
        #endregion

        #region VAT
        private BindingList<belravelElementHistory> _VATHistory;
        public BindingList<belravelElementHistory> VATHistory
        {
            get
            {
                if (this._VATHistory == null)
                {
                    this._VATHistory = new BindingList<belravelElementHistory>();
                }
                return this._VATHistory;
            }
        }
        private decimal? _VAT;
        public decimal? VAT
        {
            get { return this._VAT; }
            set
            {
                // This is a nullable comparison: null and 0 differ, so null to 0 counts as a
                // change while null to null does not.
                if (this._VAT != value)
                {
                    if (this.Context.State == belravelObjectStates.Unchanged)
                    {
                        this.Context.State = belravelObjectStates.Modified;
                        this.VATHistory.Add(new belravelElementHistory(this._VAT));
                    }
                    this.OnVATChanged(new PropertyChangedEventArgs(_VAT, value, this));
                    this._VAT = value;
                }
            }
        }
        protected void OnVATChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler VATChanged = this.VATChanged;
            if (VATChanged != null)
            {
                VATChanged(this, e);
            }
            ObjectChangedEventHandler ObjectChanged = this.ObjectChanged;
            if (ObjectChanged != null)
            {
                ObjectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }
        public event PropertyChangedEventHandler VATChanged;
        private List<decimal> _VATs;
        public IList<decimal> VATs
        {
            get
            {
                if (this._VATs == null)
                {
                    this._VATs = new List<decimal>();
                }
                // AsReadOnly wraps the live list without copying, so a view taken before a later
                // SetVATs keeps showing the replaced list.
                return this._VATs.AsReadOnly();
            }
        }
        /// <summary>
        /// Keeps the caller's list by reference, so later edits to it show through VATs. A null
        /// argument is stored, and the getter then starts a new empty list.
        /// </summary>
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
        /// <summary>
        /// Copies the sequence into a new list. On null input AddRange throws, the result is false,
        /// and VATs is left empty rather than restored.
        /// </summary>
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
        #endregion

        #region Currencies & Pricelist
        private List<string> _Currencies;
        public IList<string> Currencies
        {
            get
            {
                if (this._Currencies == null)
                {
                    this._Currencies = new List<string>();
                }
                return this._Currencies.AsReadOnly();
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
        /// <summary>
        /// Same copying and failure behavior as the IEnumerable SetVATs.
        /// </summary>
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
        /// <summary>
        /// SetPricelistCurrency is the only writer and, unlike Currency, records no history and
        /// raises no events.
        /// </summary>
        public string PricelistCurrency
        {
            get
            {
                return this._PricelistCurrency;
            }
        }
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
        #endregion

        #region Totals
        /// <summary>
        /// Summe der Einstandswerte der Positionen
        /// </summary>
        public decimal PurchaseValueTotal { get; set; }

        /// <summary>
        /// Summe der BruttoListenpreise der Positionen
        /// </summary>
        public decimal PositionGrossPriceTotal { get; set; }

        /// <summary>
        /// Summe der NettoListenpreise der Positionen
        /// </summary>
        public decimal PositionNetPriceTotal { get; set; }

        public decimal ValueOfGoods { get; set; }
        #endregion
    }
}
