// Stands in for VideoView of package Plugin.MediaManager.Forms (and its VideoAspectMode): keeps the video source, plays nothing.
using MediaManager.Video;
using Xamarin.Forms;

namespace MediaManager.Video
{
    public enum VideoAspectMode
    {
        None,
        AspectFit,
        AspectFill
    }
}

namespace MediaManager.Forms
{
    public class VideoView : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(object), typeof(VideoView));

        public static readonly BindableProperty ShowControlsProperty =
            BindableProperty.Create(nameof(ShowControls), typeof(bool), typeof(VideoView), true);

        public static readonly BindableProperty VideoAspectProperty =
            BindableProperty.Create(nameof(VideoAspect), typeof(VideoAspectMode), typeof(VideoView), VideoAspectMode.AspectFit);

        /// <summary>The video's URL (or path).</summary>
        public object Source { get => GetValue(SourceProperty); set => SetValue(SourceProperty, value); }

        public bool ShowControls { get => (bool)GetValue(ShowControlsProperty); set => SetValue(ShowControlsProperty, value); }

        public VideoAspectMode VideoAspect { get => (VideoAspectMode)GetValue(VideoAspectProperty); set => SetValue(VideoAspectProperty, value); }
    }
}
