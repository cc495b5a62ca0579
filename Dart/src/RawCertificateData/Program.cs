using System.Windows;

namespace RawCertificateData
{
    public class App : Application
    {
        public void InitializeComponent()
        {
            this.StartupUri = new System.Uri("MainWindow.xaml", System.UriKind.Relative);
        }

        [System.STAThreadAttribute()]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public static void Main()
        {
            SplashScreen splashScreen = new SplashScreen("splashscreen1.png");
            splashScreen.Show(autoClose: true);
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
