/*
 * The main window model. It swaps the shown page when a navigation radio button is chosen and
 * updates Date and Time every second from a timer. It switches the UI language by moving the
 * matching merged resource dictionary to the end of the application resources. At startup it also
 * deletes a leftover update file, compares the version from UpdateCommon with the "vision" setting
 * on a worker thread, and shows UpdateView on the UI thread when they differ. The starting
 * language follows the current culture's display name.
 */
using MiteBex.Common;
using MiteBex.View;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace MiteBex.ModelView
{
    public class MainModelView : NotifyBase
    {
        /// <summary>
        /// The command parameter must be the clicked RadioButton; its Name chooses the page.
        /// </summary>
        public CommandBase BtnCommand { get; set; }=new CommandBase();

        public CommandBase SwitchCommand { get; set; } = new CommandBase();

        //时钟
        Timer curTimer = new Timer();

        private UserControl myUserControl;
        public UserControl MyContentControl
        {
            get
            {
                return myUserControl;
            }

            set
            {
                myUserControl = value;
                DoNotify("MyContentControl");
            }
        }

        /// <summary>
        /// Language holds one of two glyph strings. SwitchCommand_DoExecute toggles between them
        /// and uses the current one to decide which language comes next.
        /// </summary>
        private string language = "\xE713";
        public string Language
        {
            get
            {
                return language;
            }

            set
            {
                language = value;
                DoNotify("Language");
            }
        }

        private string languageIndex = "0";
        public string LanguageIndex
        {
            get
            {
                return languageIndex;
            }

            set
            {
                languageIndex = value;
                DoNotify("LanguageIndex");
                // Only "1" picks English; any other value, including "0", sets Chinese and reloads
                // the Chinese dictionary.
                if (value == "1")
                {
                    Language = "\xE712";
                    SwitchLanguage(false);
                }
                else
                {
                    Language = "\xE713";
                    SwitchLanguage(true);
                }
                
            }
        }

        /// <summary>
        /// Read from application settings when the object is created; VerifyVision compares the
        /// update service result with it.
        /// </summary>
        private string vision = Properties.Settings.Default["vision"].ToString();
        //构造函数
        public MainModelView()
        {
            BtnCommand.DoExecute += BtnCommand_DoExecute;
            MyContentControl = FirstView.GetFirstView();

            //时钟初始
            curTimer.Interval = 1000;
            // System.Timers.Timer raises Elapsed on a thread-pool thread, once every 1000 ms after
            // Enabled is set.
            curTimer.Elapsed+= CurTimer_Elapsed;
            curTimer.Enabled = true;

            //语言切换
            SwitchCommand.DoExecute += SwitchCommand_DoExecute;

            // This is an async void call: it runs until its first await and then the constructor
            // continues.
            VerifyVision();

            //按系统文化选择语言
            try
            {
                var culture = System.Globalization.CultureInfo.CurrentCulture;
                // Any display name containing "中文" picks Chinese; every other culture gets English
                // through the LanguageIndex setter.
                if (culture.DisplayName.Contains("中文"))
                {
                    LanguageIndex = "0";
                }
                else
                {
                    LanguageIndex = "1";
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 验证版本更新
        /// </summary>
        private async void VerifyVision()
        {
            try
            {
                //启动删除版本更新生成的.old文件
                try
                {
                    // A file left behind by a previous update is removed; failures such as a
                    // locked file are ignored.
                    System.IO.File.Delete(AppDomain.CurrentDomain.BaseDirectory + "MiteBex.old");
                }
                catch
                {

                }

                await Task.Run(() =>
                {
                    var str = UpdateCommon.VerifyVision();
                    // An empty result means no version was found, and a version equal to the
                    // setting means no update; in both cases no dialog is shown.
                    if (str!=vision && str!="")
                    {
                        System.Threading.Thread.Sleep(1000);
                        // The window must be created on the UI thread. ShowDialog blocks the
                        // worker task until the user closes it.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            UpdateView uv = new UpdateView()
                            {
                                WindowStartupLocation = WindowStartupLocation.CenterScreen
                            };
                            uv.ShowDialog();
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            
        }

        //语言切换
        private void SwitchCommand_DoExecute(object obj)
        {
            if (Language == "\xE713") 
            {
                Language = "\xE712";
                SwitchLanguage(false);
            }
            else
            {
                Language = "\xE713";
                SwitchLanguage(true);
            }
        }

        /// <summary>
        /// WPF looks up resource keys starting from the last merged dictionary, so removing the
        /// chosen dictionary and adding it again makes its strings win. This works only if a
        /// dictionary whose Source contains the file name is already merged.
        /// </summary>
        private void SwitchLanguage(bool isChinese = true)
        {
            //defaultCulture 是资源文件
            const string defaultCulture = "en-us.xaml";

            //requestedCulture 是系统实锤要采用的文化
            var requestedCulture = defaultCulture;

            if (isChinese)
            {
                requestedCulture = "zh-cn.xaml";
            }

            var resourceDictionaries = new List<ResourceDictionary>();

            //先把所有的文化取出来，放到一个集合
            foreach (var dictionary in Application.Current.Resources.MergedDictionaries)
            {
                resourceDictionaries.Add(dictionary);
            }

            //从集合中找出要指定的文化
            var requestedResourceDictionary = resourceDictionaries
                .FirstOrDefault(d => d.Source.OriginalString.Contains(requestedCulture));

            //找出文化后，移除资源集合
            Application.Current.Resources.MergedDictionaries.Remove(requestedResourceDictionary);

            //然后把要指定的文化重新追加到集合中
            //这样就实现文化的切换了
            Application.Current.Resources.MergedDictionaries.Add(requestedResourceDictionary);
        }

        //时间格式化
        private void CurTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The date and time are formatted separately for the two bindings, e.g. "2024-01-31"
            // and "14:05:09".
            Date = DateTime.Now.ToString("yyyy-MM-dd");
            Time= DateTime.Now.ToString("HH:mm:ss");
        }

        private string date;
        public string Date
        {
            get { return date; }
            set { date = value;DoNotify("Date"); }
        }

        private string time;
        public string Time
        {
            get {return time;}
            set { time = value;DoNotify("Time"); }
        }

        public string Vision
        {
            get { return vision; }
            set { vision = value;DoNotify("Vision"); }
        }


        private void BtnCommand_DoExecute(object obj)
        {
            var radioButton = obj as RadioButton;
            // Names other than the four pages leave the current page as it is; the fourth page is
            // created anew each time.
            switch(radioButton.Name)
            {
                case "First": MyContentControl = FirstView.GetFirstView();
                    break;
                case "Second": MyContentControl = SencondView.GetSencondView();
                    break;
                case "Third": MyContentControl = ThirdView.GetThirdView();
                    break;
                case "Four": MyContentControl = new FourView();
                    break;
                default: break;
            }
        }

     
    }
}
