// Stand-in for the host program's COM API (namespaces OBKServer and EAICOM), not the real host.
// The application object with its locale, project manager and basket module. It keeps in memory
// what the code sets and returns what it kept.
using System;
using System.Linq;
using EAICOM;

namespace OBKServer.Host
{
    /// <summary>
    /// The host's application object: both <see cref="Application"/> and <see cref="OBSApplication"/>.
    /// It starts with one empty current project; its catalog manager reads catalog.csv beside this assembly.
    /// </summary>
    public class HostApplication : Application, OBSApplication
    {
        private readonly HostProjectManager projectManager;

        /// <param name="applicationKey">"BELRAVEL" puts the plug-in into its advanced mode</param>
        /// <param name="language">user interface language, e.g. "de"</param>
        /// <param name="currency">ISO code of the price-list currency, e.g. "EUR"</param>
        /// <param name="productDataLanguages">product-data languages, may be empty</param>
        /// <param name="vats">VAT rates in percent; the first one is the basket's VAT</param>
        public HostApplication(string applicationKey, string language, string currency, string[] productDataLanguages, params decimal[] vats)
        {
            ApplicationKey = applicationKey;
            var locale = new HostLocale(language, currency, productDataLanguages, vats);
            Locale = locale;
            projectManager = new HostProjectManager(locale);
            BasketModule = new HostBasketModule(projectManager);
            CatalogManager = new HostCatalogManager(HostCatalogManager.DefaultPath);
        }

        public string ApplicationKey { get; }

        public _Locale Locale { get; }

        public _ProjectManager ProjectManager => projectManager;

        public _BasketModule BasketModule { get; }

        public CatalogManager CatalogManager { get; }
    }

    internal class HostLocale : _Locale
    {
        private readonly decimal[] vats;
        private string[] productDataLanguages;
        private string[] catalogLanguages = new string[0];

        public HostLocale(string language, string currency, string[] productDataLanguages, decimal[] vats)
        {
            Language = language;
            Currency = currency;
            this.productDataLanguages = productDataLanguages ?? new string[0];
            this.vats = vats ?? new decimal[0];
        }

        public string Language { get; }

        public string Currency { get; }

        public object VATs => vats.Clone();

        public object GetProductDataLanguages() => productDataLanguages.Clone();

        /// <summary>The product-data languages, else the catalog languages, else the user interface language.</summary>
        public object GetEffectiveProductDataLanguages()
        {
            if (productDataLanguages.Length > 0)
                return productDataLanguages.Clone();
            if (catalogLanguages.Length > 0)
                return catalogLanguages.Clone();
            return new[] { Language };
        }

        public void SetProductDataLanguages(object languages) => productDataLanguages = ToLanguages(languages);

        public void SetCatalogLanguages(object languages) => catalogLanguages = ToLanguages(languages);

        private static string[] ToLanguages(object languages)
            => languages is string[] list ? (string[])list.Clone() : new[] { (string)languages };
    }

    internal class HostProjectManager : _ProjectManager
    {
        private readonly HostLocale locale;

        public HostProjectManager(HostLocale locale)
        {
            this.locale = locale;
            NewProject();
        }

        public _Project CurrentProject => Current;

        internal HostProject Current { get; private set; }

        public void NewProject() => Current = new HostProject(locale);
    }

    internal class HostProject : _Project
    {
        public HostProject(HostLocale locale)
        {
            CreateDate = LastModDate = DateTime.Now;
            HostBasket = new HostBasket(locale);
        }

        public ProjectSettings ProjectSettings { get; } = new HostProjectSettings();

        public object Basket => HostBasket;

        public DateTime CreateDate { get; }

        public DateTime LastModDate { get; }

        internal HostBasket HostBasket { get; }
    }

    internal class HostProjectSettings : ProjectSettings
    {
        public string ExternalReferenceText { get; set; } = "";

        public string ProjectNumber { get; set; } = "";

        public string ProjectName { get; set; } = "";

        public string ProjectDescription { get; set; } = "";

        public string PersonInCharge { get; set; } = "";
    }

    /// <summary>Always shows the basket of the current project.</summary>
    internal class HostBasketModule : _BasketModule
    {
        private readonly HostProjectManager projectManager;

        public HostBasketModule(HostProjectManager projectManager)
        {
            this.projectManager = projectManager;
        }

        public BasketView CurrentBasketView => projectManager.Current.HostBasket.View;

        public Basket Basket => projectManager.Current.HostBasket;
    }

    internal class HostCurrencyConverter : _CurrencyConverter
    {
        private readonly HostLocale locale;
        private readonly HostBasket basket;

        public HostCurrencyConverter(HostLocale locale, HostBasket basket)
        {
            this.locale = locale;
            this.basket = basket;
        }

        /// <summary>The price-list currency and the basket currency.</summary>
        public object AvailableCurrencies => new[] { locale.Currency, basket.Currency }.Distinct().ToArray();
    }
}
