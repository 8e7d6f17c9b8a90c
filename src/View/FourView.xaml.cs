/*
 * Shows a page with two hyperlinks built from the url setting and an animated banner. The
 * constructor fills in both links and then starts the banner. ShowGifByAnimate decodes every frame
 * of the GIF resource into one keyframe animation on the Image's Source and loops it forever in a
 * storyboard kept in board. Clicking either link passes its absolute URI to Process.Start.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace MiteBex.View
{
    /// <summary>
    /// FourView.xaml 的交互逻辑
    /// </summary>
    public partial class FourView : UserControl
    {
        /// <summary>
        /// Holds the running banner storyboard; ShowGifByAnimate sets it, and it stays null unless
        /// the decoder returns a frame collection.
        /// </summary>
        Storyboard board = null;
        public FourView()
        {
            InitializeComponent();
            // The links take their address from the url setting, as UpdateCommon does.
            var url = Properties.Settings.Default["url"].ToString();
            // The Uri constructor needs an absolute address, so a relative or malformed setting
            // throws here; the same text serves as both the target and the visible link text.
            SiteLink.NavigateUri = new Uri(url);
            SiteLink.Inlines.Add(url);
            // "Update/" is appended directly, so the setting must end with a slash for the result
            // to be a subpath rather than a joined last segment.
            UpdateLink.NavigateUri = new Uri(url + "Update/");
            UpdateLink.Inlines.Add(url + "Update/");
            ShowGifByAnimate("pack://application:,,,/MiteBex;component/Asset/Image/banner.gif");
        }
        private void ShowGifByAnimate(string filePath)
        {
            // The constructor already runs on the UI thread, so Invoke runs this body at once,
            // before the constructor returns.
            this.Dispatcher.Invoke(() =>
            {
                //1.解码第一帧，并添加到解码器集合
                List<BitmapFrame> imageSources = new List<BitmapFrame>();
                GifBitmapDecoder d = new GifBitmapDecoder(new Uri(filePath, UriKind.RelativeOrAbsolute), BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
                if (d != null && d.Frames != null)
                {
                    imageSources.AddRange(d.Frames);

                    //2.创建对象关键帧属性的关键帧用于循环列表设置属性值
                    var myobjectani = new ObjectAnimationUsingKeyFrames { Duration = new Duration(TimeSpan.FromSeconds(5)) };
                    foreach (var img in imageSources)
                    {
                        var myobkeyf = new DiscreteObjectKeyFrame(img);
                        myobjectani.KeyFrames.Add(myobkeyf);
                    }
                    //3.将第一帧设置为IMG的原始资源，然后播放
                    img.Source = imageSources[0];
                    board = new Storyboard();
                    // Forever restarts the five-second cycle endlessly, so HoldEnd would only take
                    // effect if the storyboard ever stopped on its own.
                    board.RepeatBehavior = RepeatBehavior.Forever;
                    board.FillBehavior = FillBehavior.HoldEnd;
                    //4.将动画添加进故事版，然后绑定到图像的源属性
                    board.Children.Add(myobjectani);
                    Storyboard.SetTarget(myobjectani, img);
                    Storyboard.SetTargetProperty(myobjectani, new PropertyPath("(Image.Source)"));
                    //5.播放动画
                    board.Begin();
                }
            });
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            var hyperLink = sender as Hyperlink;
            Process.Start(new ProcessStartInfo(hyperLink.NavigateUri.AbsoluteUri));
        }

        private void Hyperlink_Click_1(object sender, RoutedEventArgs e)
        {
            var hyperLink = sender as Hyperlink;
            Process.Start(new ProcessStartInfo(hyperLink.NavigateUri.AbsoluteUri));
        }
    }
}
