/*
 * Registers three actions with the host application and runs them: an export dialog, an import of
 * an OEX or XML file, and a listing of the basket's sales price components. Initialize must run
 * first, since it loads the logging configuration from the plugin's folder, sets the UI culture
 * from the host's locale and stores the application in a static field that every action reads when
 * activated. Each action passes fixed enabled, visible and on flags to ObkPluginAction and is
 * found by its Key string. The export and import actions catch and log exceptions, the price
 * listing does not.
 */
using System;

using OBKPlugin;
using Torrilix.Utilities;
using Torrilix.Utilities.OEX;
using System.Windows.Forms;
using OBKServer;
using System.IO;
using System.Threading;
using System.Globalization;
using pelroLio.Languages;
using NLog;
using Application = OBKServer.Application;


namespace pelroLio
{
    [System.Runtime.InteropServices.ComVisible(true), System.Runtime.InteropServices.ProgId("OBKPlugin.torrilix_oex_import")]
    public class Plugin : ObkBasePlugin
    {

        /// <summary>
        /// Static so that the action classes, which get no application reference of their own, can
        /// reach the host; it stays null until Initialize reaches its assignment.
        /// </summary>
        protected static Application _ApplicationBELRAVEL;
        public static Application ApplicationBELRAVEL
        {
            get { return _ApplicationBELRAVEL; }
        }

        private static Logger logger = LogManager.GetLogger("pelroLio:PluginExportAction");

        public static String Name
        {
            get { return System.Reflection.Assembly.GetExecutingAssembly().GetName().Name; }
        }

        /// <summary>
        /// Builds a path with a trailing separator under the user's application-data folder: two
        /// fixed folder names, then the assembly name.
        /// </summary>
        public static String UserFolder
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + "Torrilix" + Path.DirectorySeparatorChar + "BELRAVEL" + Path.DirectorySeparatorChar + Plugin.Name + Path.DirectorySeparatorChar; }
        }

        public static String Folder
        {
            // Turns the assembly's CodeBase URI into a local path and keeps its directory with a
            // trailing separator, so file names such as nlog.config can be appended directly.
            get { return new FileInfo(new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath).DirectoryName + Path.DirectorySeparatorChar; }
        }

        public override void Initialize(Application ApplicationBELRAVEL)
        {
            try
            {
                // Logging is configured first so that the following steps can be logged; the
                // config file must sit next to the plugin assembly.
                NLog.LogManager.Configuration = new NLog.Config.XmlLoggingConfiguration(Plugin.Folder + "nlog.config");
                logger.Info("Initialize plugin");

                // The cast needs the host to pass an OBSApplication, and the language must be a
                // culture name CultureInfo accepts; otherwise it throws and the catch ends
                // initialization with no actions registered.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(((OBSApplication)ApplicationBELRAVEL).Locale.Language);
                
                logger.Info("Language set to " + ((OBSApplication)ApplicationBELRAVEL).Locale.Language);

                // Must be set before any action is activated, since all three read it through
                // ApplicationBELRAVEL.
                _ApplicationBELRAVEL = ApplicationBELRAVEL;
                this.registerAction(new PluginExportAction());
                this.registerAction(new PluginImportAction());
                this.registerAction(new PluginPriceComponentAction());
                logger.Info("Plugin actions registred.");

            }
            catch (Exception e)
            {
                // Errors are only logged; the host is not told, and any actions not yet registered
                // stay missing.
                logger.ErrorException("Error while initializing plugin", e);
            }
        }

        /// <summary>
        /// True only when the host's ApplicationKey equals the fixed key string; reading it before
        /// Initialize has stored the application throws NullReferenceException.
        /// </summary>
        public static Boolean InAdvancedMode
        {
            get
            {
                if (((OBSApplication)(_ApplicationBELRAVEL)).ApplicationKey.Equals("BELRAVEL"))
                {
                    return true;
                }
                return false;
            }
        }
    }

    /**
     * ExportAction
     * 
     * 
     */
    public class PluginExportAction : ObkPluginAction
    {
        private static Logger logger = LogManager.GetLogger("pelroLio:PluginExportAction");

        /// <summary>
        /// Static defaults passed to the base constructor, so every new instance starts enabled,
        /// visible and on.
        /// </summary>
        private static Boolean mIsEnabled = true;
        private static Boolean mIsVisible = true;
        private static Boolean mIsOn = true;

        // Key describes in which GUI item the plugin is loaded
        public override string Key
        {
            get { return "plugin::torrilix::oexchange::startExport"; }
        }

        public PluginExportAction()
            : base(mIsEnabled, mIsVisible, mIsOn)
        { }

        // Activated starts the plugin when the event is triggered from the GUI
        public override void Activated()
        {
            try
            {
                // ShowDialog blocks until the form closes and the using block disposes it
                // afterwards; exceptions from creating or showing the form are only logged.
                using (var form = new GUI.Forms.Export(Plugin.ApplicationBELRAVEL))
                    form.ShowDialog();
            }
            catch (Exception e)
            {
                logger.ErrorException("Error while opening Export form", e);
            }

        }

    }


    public class PluginPriceComponentAction : ObkPluginAction
    {
        private static NLog.Logger logger = NLog.LogManager.GetLogger("pelroLio:PluginPriceComponentAction");

        private static Boolean mIsEnabled = true;
        private static Boolean mIsVisible = true;
        private static Boolean mIsOn = true;

        public override string Key
        {
            get { return "plugin::torrilix::oexchange::startPriceRelationExport"; }
        }

        public PluginPriceComponentAction()
            : base(mIsEnabled, mIsVisible, mIsOn)
        { }

        public override void Activated()
        {
            Application application = Plugin.ApplicationBELRAVEL;

            String priceComponentName = "";
            // Walks only the direct children of the basket's top folder; every child must be an
            // ArticleItem with an ArticleCalculation3, or a cast throws, and nothing here catches
            // it.
            foreach (EAICOM.ArticleItem article in ((EAICOM._Basket)(((OBSApplication)application).BasketModule).Basket).TopFolder.Children)
            {
                EAICOM.ArticleCalculation3 calculation = (EAICOM.ArticleCalculation3)article.GetCalculation(false);
                int numPriceComponents = calculation.NumSalesPriceComponents;
                // Example: an article with two sales price components adds four lines: article
                // number with short description, the two component names, then the separator line.
                priceComponentName = priceComponentName + article.BaseArticleNumber + " " + article.ShortDescription + "\r\n";
                for (int i = 0; i < numPriceComponents; i++)              
                {
                    EAICOM.SalesPrice priceComponent = calculation.GetSalesPriceComponent(i);
                    priceComponentName = priceComponentName + calculation.GetSalesPriceComponentName(i) + "\r\n";
                }
                priceComponentName += "####################\r\n";

            }
          
            // An empty basket shows an empty message box.
            MessageBox.Show(priceComponentName);
            
        }
    }

    public class PluginImportAction : ObkPluginAction
    {
        private static Boolean mIsEnabled = true;
        private static Boolean mIsVisible = true;
        private static Boolean mIsOn = true;

        // Key describes in which GUI item the plugin is loaded
        public override string Key
        {
            get { return "plugin::torrilix::oexchange::startImport"; }
        }

        public PluginImportAction()
            : base(mIsEnabled, mIsVisible, mIsOn)
        { }

        private static NLog.Logger logger = NLog.LogManager.GetLogger("pelroLio:PluginImportAction");


        // Activated starts the plugin when the event is triggered from the GUI
        public override void Activated()
        {
            Stream myStream = null;
            OpenFileDialog openFile = new OpenFileDialog();

            // Two filter entries, .oex and .xml; FilterIndex is 1-based, so .oex is preselected.
            openFile.Filter = Language.OEX_File + " (*.oex)|*.oex|" + Language.OEX_XML_File + " (*.xml)|*.xml";
            openFile.FilterIndex = 1;
            openFile.RestoreDirectory = true;
            openFile.Title = Language.OpenDialog_Title;


            if (openFile.ShowDialog() == DialogResult.OK)
            {

                try
                {
                    // The using block disposes the stream once the import finishes or throws.
                    if ((myStream = openFile.OpenFile()) != null)
                    {
                        using (myStream)
                        {
                            var oexImport = new SimpleOexImport(myStream, Plugin.ApplicationBELRAVEL);
                            // A document that fails the schema check is reported and not opened.
                            if (!oexImport.IsValidSchema())
                            {
                                MessageBox.Show(Language.ErrorText_NotValid, Language.ErrorTitle_NotValid, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                            }
                            else
                            {
                                // Yes passes true as the first OpenDocument argument and No passes
                                // false; the second argument comes from Plugin.InAdvancedMode
                                // either way.
                                if (MessageBox.Show(Language.QuestionText_ReadPrice, Language.QuestionTitle_ReadPrice,
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                {
                                    oexImport.OpenDocument(true, Plugin.InAdvancedMode);
                                }
                                else
                                {
                                    oexImport.OpenDocument(false, Plugin.InAdvancedMode);
                                }
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while opening, validating or importing the file is logged, and
                    // its message is shown to the user.
                    logger.ErrorException("Error while opening OEX", ex);
                    MessageBox.Show(Language.Error + ": " + ex.Message);
                }
            }
            // Reached whether or not the user chose a file.
            openFile.Dispose();
        }
    }

}
