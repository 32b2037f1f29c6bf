/*
 * Reads option values and action keys from the command line, builds a HostApplication from the
 * options and hands it to the plug-in's Initialize. It then activates each named action in
 * command-line order. Afterwards Print reads the current project's settings and the current basket
 * view back from that same application object and writes them to the console. PrintTexts lists
 * every text, in each of its languages, for the basket and for each top-level item. An unknown
 * action key stops the run with exit code 1 before anything is printed; otherwise the exit code is
 * 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using EAICOM;
using OBKServer;
using OBKServer.Host;
using Torrilix.Utilities.BRITETEC.BELRAVEL;

namespace ObkHost
{
    /// <summary>
    /// Plays the host program's part: creates the (stand-in) application, loads the plug-in, activates the
    /// actions given on the command line in order, then prints the current project.
    /// Usage: ObkHost.exe [--key KEY] [--language LANG] [--currency ISO] [--languages de,en] [--vat RATE] action-key...
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            // These defaults apply when an option is absent; the VAT stays text here and is parsed
            // only when the application is built.
            string key = "", language = "en", currency = "EUR", languages = "en", vat = "19";
            List<string> actions = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                // Any argument that is not one of the five options counts as an action key, so
                // options and actions may be mixed, and a repeated option keeps its last value; an
                // option given as the final argument makes args[++i] read past the end and throw.
                switch (args[i])
                {
                    case "--key": key = args[++i]; break;
                    case "--language": language = args[++i]; break;
                    case "--currency": currency = args[++i]; break;
                    case "--languages": languages = args[++i]; break;
                    case "--vat": vat = args[++i]; break;
                    default: actions.Add(args[i]); break;
                }
            }

            // The VAT rate is parsed with the invariant culture, so "7.5" means seven and a half
            // on any machine. The language list is split on commas without trimming, so "de,en"
            // gives two entries and "de, en" keeps the leading space.
            HostApplication app = new HostApplication(key, language, currency, languages.Split(','), decimal.Parse(vat, CultureInfo.InvariantCulture));
            pelroLio.Plugin plugin = new pelroLio.Plugin();
            // The plug-in receives the application before any action is looked up, so every
            // activated action works on this instance.
            plugin.Initialize(app);
            foreach (string action in actions)
            {
                IAction pluginAction = plugin.GetAction(action);
                if (pluginAction == null)
                {
                    // Actions earlier in the list have already been activated, but the project is
                    // not printed.
                    Console.Error.WriteLine("No action " + action + " (the plug-in has " + plugin.Actions.Count + ")");
                    return 1;
                }
                pluginAction.Activated();
            }

            Print(app);
            return 0;
        }

        private static void Print(HostApplication app)
        {
            ProjectSettings settings = app.ProjectManager.CurrentProject.ProjectSettings;
            Console.WriteLine("Project number:      " + settings.ProjectNumber);
            Console.WriteLine("Project name:        " + settings.ProjectName);
            Console.WriteLine("Project description: " + settings.ProjectDescription);
            Console.WriteLine("Person in charge:    " + settings.PersonInCharge);
            Console.WriteLine("Header:");
            Console.WriteLine(settings.ExternalReferenceText);

            BasketView view = app.BasketModule.CurrentBasketView;
            // The currency comes from casting the project's basket to BasketConfig, which throws
            // if it is another type.
            Console.WriteLine("Basket (" + ((BasketConfig)app.ProjectManager.CurrentProject.Basket).Currency + "):");
            PrintTexts((TextManager2)view.Basket.CreateBasketTextManager(), view.Basket, "  ");
            TextManager2 articleTexts = (TextManager2)view.Basket.CreateArticleTextManager();
            // Only the direct children of the top folder are listed; items inside sub-folders are
            // not visited.
            foreach (BasketViewItem item in view.TopFolder.Children)
            {
                Console.Write("  " + item.PositionNumber + " " + item.Type);
                // Items that are not ArticleViewItem4 print only their position number and type.
                ArticleViewItem4 article = item as ArticleViewItem4;
                if (article != null)
                {
                    ArticleCalculation4 calculation = (ArticleCalculation4)article.GetCalculation(true);
                    Console.Write(" " + article.ManufacturerId + "/" + article.SeriesId + "/" + article.BaseArticleNumber
                        + " \"" + ((ArticleItem)item.BasketItem).ShortDescription + "\""
                        + (article.AlternativePosition ? " (alternative)" : "")
                        + " quantity " + article.Quantity
                        + ", sales " + belravelStructure.ExtractSinglePrice(calculation.GetSalesPrice())
                        + ", net " + belravelStructure.ExtractSinglePrice(calculation.GetNetPrice())
                        + ", purchase " + belravelStructure.ExtractSinglePrice(calculation.GetPurchasePrice()));
                }
                Console.WriteLine();
                // Texts are listed for every item, articles or not, using the one article text
                // manager created before the loop.
                PrintTexts(articleTexts, item, "      ");
            }

            Calculation header = (Calculation)view.Basket.GetCalculation(true);
            Console.WriteLine("  Total sales " + belravelStructure.ExtractSinglePrice(header.GetSalesPrice())
                + ", net " + belravelStructure.ExtractSinglePrice(header.GetNetPrice()));
            // Each header discount is printed twice from the same value, once as a percentage and
            // once as an amount.
            for (int i = 0; i < header.GetNumDiscounts(DiscountType.Discount); i++)
            {
                Console.WriteLine("  Header discount " + header.GetDiscountLabel(DiscountType.Discount, i) + ": "
                    + belravelStructure.ExtractPercentage(header.GetDiscount(DiscountType.Discount, i)) + " %, "
                    + belravelStructure.ExtractSinglePrice(header.GetDiscount(DiscountType.Discount, i)));
            }
        }

        private static void PrintTexts(TextManager2 texts, object item, string indent)
        {
            // Each row's second element serves as the text key, both for finding the languages
            // present and for fetching each text.
            foreach (object[] row in (object[])texts.GetTableRows(item))
            {
                foreach (string language in (string[])texts.GetTextLanguages(item, row[1].ToString()))
                {
                    // Line breaks become " / ", so a text "Line A\nLine B" prints as "Line A /
                    // Line B" on one console line.
                    Console.WriteLine(indent + "text " + row[1] + " " + language + ": " + texts.GetText(item, row[1].ToString(), language).Replace("\n", " / "));
                }
            }
        }
    }
}
