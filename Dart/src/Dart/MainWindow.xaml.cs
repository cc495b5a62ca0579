using Dart.Models;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using EM.SDW;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using OfficeOpenXml;
using OfficeOpenXml.DataValidation;
using Dart.EM.Logging.Serilog;
using Dart.EM.Logging.UI;
using System.Collections.ObjectModel;
using EM.DART;
using System.IO;

namespace Dart
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private const string WORKSHEET_ATTR = "Worksheet";
        private DaRT.Bootstrap bootstrap;
        /// <summary>
        /// Search gate: 0 means idle and 1 means a search is running. It is set in DoSearchWork and
        /// reset when that method ends, also by an exception.
        /// </summary>
        private static int _searchGate = 0;
        private readonly IProgressNotifications _notifications;
        public ComboBoxItem selectedDocType { get; set; }
        public ComboBoxItem selectedLangType { get; set; }
        public ObservableCollection<ComboBoxItem> documentTypes { get; set; } = new ObservableCollection<ComboBoxItem>();

        public ObservableCollection<ComboBoxItem> languageTypes { get; } = new ObservableCollection<ComboBoxItem>();

        /// <summary>
        /// This must stay equal to CreateExcel._outputDirectory, because the cache and output
        /// folders are derived from both.
        /// </summary>
        public static string rootOutputPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Synerex Alnolor\\DSMDaRT";
        public static string outputPath = MainWindow.rootOutputPath + "\\output";

        public MainWindow()
        {
            InitializeComponent();
            bootstrap = new DaRT.Bootstrap();
            int transformCacheCleanupDays = bootstrap.Resolve<IDartSettings>().CacheTransformsCleanUpDays;
            _notifications = bootstrap.Resolve<IProgressNotifications>();
            _notifications.notificationRecived += _notifications_notificationRecived;
            if (!Directory.Exists(outputPath)) { Directory.CreateDirectory(outputPath); }
            // An existing cache folder is cleaned of files older than the configured number of
            // days. A new folder has nothing to clean.
            if (!Directory.Exists(rootOutputPath + "\\Cache")) {
                Directory.CreateDirectory(rootOutputPath + "\\Cache");
            } else {
                Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Dart.EM.DART.ICache>().CleanCacheFiles(transformCacheCleanupDays);
            }
            // Search starts disabled in Window_Loaded and is enabled only while a document type,
            // not the placeholder, is selected.
            Loaded += Window_Loaded;
            // XAML bindings to documentTypes, languageTypes and the selected items resolve against
            // this window.
            this.DataContext = this;
            
            // Add First combobox selection placeholder.
            ComboBoxItem docType = new ComboBoxItem();
            docType.Name = "";
            docType.Content = "Select Document Type";
            documentTypes.Add(docType);
            selectedDocType = docType;
            //Load the CertificateConfiguration into the dropdown
            var certificateConfiguration = DaCore.Configuration.DaConfiguration.Instance.CertificateConfiguration;
            foreach (var cert in certificateConfiguration.GUICertificatesConfiguration().OrderBy(x => x.Description))
            {
                // FrameworkElement.Name accepts only identifier characters, so '-' is stored as
                // "__" and restored in btnSearch_Click. For example, "A-B" becomes "A__B" and then
                // "A-B" again.
                documentTypes.Add(new ComboBoxItem()
                {
                    Name = cert.CertificateType.Replace("-","__"),
                    Content = cert.Description,
                    ToolTip = "DocumentType"
                });
            }
            //Load the Language Definitions into the Dropdown
            var languages = bootstrap.Resolve<DaRT.Models.ILanguageDefReader>().GetLanguages();
            foreach (var lang in languages)
            {
                var item = new ComboBoxItem() { Name = lang.Code, Content = lang.Description };
                languageTypes.Add(item);
                // If several descriptions contain "English", the last one becomes the default
                // selection.
                if (lang.Description.Contains("English")) selectedLangType = item;
            }
            MainWindow1.Title += $" ({Assembly.GetExecutingAssembly().GetName().Version})";
        }

        private void _notifications_notificationRecived(string message)
        {
            // Notifications are raised on the search thread. txtLog may only be touched on the UI
            // thread, so the update is posted to the Dispatcher.
            Dispatcher.BeginInvoke(new Action(() => SetNotification(message)));
        }

        private void SetNotification(string message)
        {
            txtLog.Text += message;
            txtLog.ScrollToEnd();

        }

        /// <summary>
        /// Handles the Loaded event of the Window control. Adds binding tooltips.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Each ToolTip is the property key passed to
            // DocumentFilterModel.FromPropertyDictionary. Changing the text changes the filter
            // field.
            btnSearch.IsEnabled = false;
            txtCustomerName.ToolTip = "CustomerName";
            txtSerialNumber.ToolTip = "DeviceSerialNo";
            txtLocationNumber.ToolTip = "CustomerId";
            txtManufacturer.ToolTip = "DeviceManufacturer";
            txtModel.ToolTip = "DeviceModel";
            cboLanguage.ToolTip = "Language";
            txtServiceProvider.ToolTip = "ServiceProviderId";
            txtTechnicianID.ToolTip = "TechnicianId";
            dtDateStart.ToolTip = "CreatedFrom";
            dtDateEnd.ToolTip = "CreatedTo";
        }

        private void btnOutput_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("explorer.exe", outputPath);
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            //reset the log

            txtLog.Text = "";
            // Gather the parameters into the object
            var cntrls = new Dictionary<CheckBox, Control>();
            // An always-checked dummy CheckBox makes the document type part of every search.
            cntrls.Add(new CheckBox { IsChecked = true }, selectedDocType);
            cntrls.Add(this.chkCustomerName, this.txtCustomerName);
            cntrls.Add(this.chkLocationNumber, this.txtLocationNumber);
            cntrls.Add(this.chkManufacturer, this.txtManufacturer);
            cntrls.Add(this.chkModel, this.txtModel);
            cntrls.Add(this.chkSerialNumber, this.txtSerialNumber);
            cntrls.Add(this.chkServiceProvider, this.txtServiceProvider);
            cntrls.Add(this.chkLanguage, this.cboLanguage);
            cntrls.Add(this.chkTechnicianID, this.txtTechnicianID);
            cntrls.Add(this.chkDateStart, this.dtDateStart);
            cntrls.Add(this.chkDateEnd, this.dtDateEnd);

            Dictionary<string, string> properties = new Dictionary<string, string>();
            foreach (CheckBox cb in cntrls.Keys)
            {

                if (cb.IsChecked.Value)
                {
                    var ctrl = cntrls[cb];
                    if (ctrl is ComboBoxItem)
                    {
                        properties.Add(ctrl.ToolTip.ToString(), ctrl.Name.Replace("__","-"));

                    }
                    else if (cb.Name == "chkLanguage")
                    {
                        properties.Add("Language", this.selectedLangType.Name);
                    }
                    else if (ctrl is ComboBox)
                    {
                        properties.Add(ctrl.ToolTip.ToString(), ((ComboBox)ctrl).Text);
                    }
                    else if (ctrl is DatePicker)
                    {
                        // DatePicker.Text is culture-formatted display text, and it is empty when
                        // no date is picked.
                        properties.Add(ctrl.ToolTip.ToString(), ((DatePicker)ctrl).Text);
                    }
                    else
                        properties.Add(ctrl.ToolTip.ToString(), ((TextBox)ctrl).Text);
                }

            }
            // Disabling the button blocks a second click while the task is queued. _searchGate guards
            // the work itself.
            btnSearch.IsEnabled = false;
            DocumentFilterModel filter = DocumentFilterModel.FromPropertyDictionary(properties);
            // LongRunning gives the search its own thread, so retrieval, transforms and Excel
            // output do not block the UI.
            Task.Factory.StartNew(() => { DoSearchWork(filter); }, TaskCreationOptions.LongRunning);
        }

        private void DoSearchWork(DocumentFilterModel filter)
        {
            // CompareExchange returns the previous value. A result of 1 means another search is
            // running, and this one is dropped.
            if (Interlocked.CompareExchange(ref _searchGate, 1, 0) == 1) return;

            try
            {
                _notifications.Notify(Properties.Resources.StartingRetrivalProcess, (0, 0));
                Dart.EM.SDS.REST.IDataProcess dp = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Dart.EM.SDS.REST.IDataProcess>();

                // Get "transformer"
                ITransform transformer = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ITransform>();

                // The stylesheet must be loaded before the search, because the results are transformed
                // during SearchSDSV2.
                transformer.GetTransformFilePath(filter.DocumentType);

                // Perform search
                List<TransformedData> results = dp.SearchSDSV2(filter);
                _notifications.Notify(Properties.Resources.EndedRetrivalProcess, (0, 0));
                // If we got something back, do the Excel

                if (results.Count > 0)
                    CreateExcel.CreateExcelNow(results, filter, _notifications);
            }
            catch (Exception ex)
            {
                // Logged and shown here, because the task that runs this method is never observed.
                bootstrap.Resolve<ILogFactory>().Get().Error(ex, Properties.Resources.GlobalUnexpectedError);
                _notifications.Notify(Properties.Resources.GlobalUnexpectedError);
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(() => btnSearch.IsEnabled = cboDocTypes.SelectedIndex > 0));
                _searchGate = 0;
            }
        }



        /// <summary>
        /// Occurs when search work has finished. Re-enables the search button.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void SearchWorkComplete(object sender, EventArgs e)
        {
            btnSearch.IsEnabled = true;
        }

        private void cboDocTypes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The placeholder at index 0 has no ToolTip for btnSearch_Click to read.
            btnSearch.IsEnabled = cboDocTypes.SelectedIndex > 0;
        }
    }
}
