using MarketingPlatform.Client.Common;
using MarketingPlatform.Client.Model;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Windows;
using Switches = MarketingPlatform.Client.CommandLineParser;

namespace MarketingPlatform.Client
{
    public partial class App : Application
    {
        public static new App Current
        {
            get { return (App)Application.Current; }
        }

        public BaseModel<CurrentKeywordsServiceModel> BaseModel_CurrentKeywordsServiceModel { get; set; }

        public UserModel UserModel { get; private set; }

        /// <summary>
        /// Switches: /token:&lt;token&gt; (required) and /server:&lt;url&gt; (default from App.config).
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            var switches = new SortedDictionary<string, Switches.CommandLineSwitch>
            {
                { "server", new Switches.CommandLineSwitch() },
                { "token", new Switches.CommandLineSwitch() },
            };
            try
            {
                Switches.CommandLineParser.ParseArgumentsIntoSwitches(e.Args, switches);
            }
            catch (ApplicationException ex)
            {
                Launcher.ShowMessage(ex.Message, "");
                Shutdown();
                return;
            }

            HttpClientHelper.ServerAddress = switches["server"].Value ?? ConfigurationManager.AppSettings["ServerAddress"];
            HttpClientHelper.LastToken = switches["token"].Value;
            Service.SetUserId();

            var window = new MainWindow();
            MainWindow = window;
            Launcher.MainWindow = window;
            Launcher.LogoutCallback = Shutdown;
            // Shown first: Service logs out (code 1000) only while the main window is visible.
            window.Show();

            var user = RefreshUserInfo();
            if (!user.IsSuccess)
            {
                // A refused token (1000) has already logged out through Service.
                ShowErrorMessage(user.Code, user.Msg);
                Shutdown();
                return;
            }
            BaseModel_CurrentKeywordsServiceModel = Service.GetCurrentKeywordsService();
        }

        /// <summary>
        /// Fetches the user; a successful reply replaces UserModel.
        /// </summary>
        public BaseModel<UserModel> RefreshUserInfo()
        {
            var result = Service.GetUserInfo();
            if (result.IsSuccess)
            {
                UserModel = result.Result;
            }
            return result;
        }

        /// <summary>
        /// Service itself answers -1 with a restart and 1000 with a logout, so those are not shown
        /// again.
        /// </summary>
        public bool ShouldShowErrorMessage(int code)
        {
            return code != (int)ResultCode.Error_Common_HasNewVersion && code != (int)ResultCode.Error_User_NotFindUser;
        }

        public void ShowErrorMessage(int code, string msg)
        {
            if (ShouldShowErrorMessage(code))
            {
                Launcher.ShowMessage(msg, "");
            }
        }
    }
}
