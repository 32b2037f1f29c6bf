// Stand-in for the host program's COM API (namespaces OBKServer and EAICOM), not the real host.
// Namespace OBKServer: the application object and the plug-in contract, with exactly the
// members the BELRAVEL code uses (HOST-API.md §1.1, §2.1-2.3).
using System.Collections;

namespace OBKServer
{
    /// <summary>The host application handed to the plug-in; its object is also an <see cref="OBSApplication"/>.</summary>
    public interface Application
    {
        EAICOM._ProjectManager ProjectManager { get; }
        _BasketModule BasketModule { get; }
        EAICOM.CatalogManager CatalogManager { get; }
        _Locale Locale { get; }
    }

    /// <summary>Second interface of the application object.</summary>
    public interface OBSApplication
    {
        _Locale Locale { get; }
        string ApplicationKey { get; }
        _BasketModule BasketModule { get; }
    }

    /// <summary>The basket module: the current basket and its view.</summary>
    public interface _BasketModule
    {
        EAICOM.BasketView CurrentBasketView { get; }
        EAICOM.Basket Basket { get; }
    }

    /// <summary>Languages, currency and VAT rates of the application.</summary>
    public interface _Locale
    {
        string Language { get; }
        string Currency { get; }
        /// <summary>decimal[]</summary>
        object VATs { get; }
        /// <summary>string[], may be empty</summary>
        object GetProductDataLanguages();
        /// <summary>string[], never empty</summary>
        object GetEffectiveProductDataLanguages();
        /// <param name="languages">a string or a string[]</param>
        void SetProductDataLanguages(object languages);
        /// <param name="languages">a string or a string[]</param>
        void SetCatalogLanguages(object languages);
    }

    /// <summary>A plug-in as the host loads it.</summary>
    public interface OBKPlugin
    {
        void Initialize(Application app);
        IActions Actions { get; }
        IAction GetAction(string key);
    }

    /// <summary>The actions of a plug-in.</summary>
    public interface IActions : IEnumerable
    {
        int Count { get; }
        IAction Item(object index);
        void UpdateState();
    }

    /// <summary>An action the host shows in its user interface.</summary>
    public interface IAction
    {
        string Key { get; }
        bool IsEnabled { get; }
        bool IsVisible { get; }
        bool IsOn { get; }
        void Activated();
        void Toggled(bool on);
    }

    /// <summary>The host's sink for changes of an action (connection point interface).</summary>
    public interface IActionEvents
    {
        void PropertyChanged(string key, ActionProp prop, object oldValue, object newValue);
    }

    public enum ActionProp
    {
        ActionProp_Visible = 0,
        ActionProp_Hidden = 1,
        ActionProp_On = 2
    }
}
