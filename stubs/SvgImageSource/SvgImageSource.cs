// Stands in for SvgImageSource (package SvgImageSource by muak): an ImageSource streaming an SVG embedded in the registered assembly.
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Xamarin.Forms.Svg
{
    /// <summary>
    /// <see cref="Source"/> names an embedded SVG ("caret-right-solid.svg" finds the resource ending in ".caret-right-solid.svg"
    /// in the assembly given to <see cref="RegisterAssembly"/>); its <see cref="StreamImageSource.Stream"/> opens it (null when missing).
    /// Width, Height and Color are kept, nothing is drawn.
    /// </summary>
    public class SvgImageSource : StreamImageSource
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(string), typeof(SvgImageSource), propertyChanged: (b, o, n) => ((SvgImageSource)b).OnSvgChanged());

        public static readonly BindableProperty WidthProperty =
            BindableProperty.Create(nameof(Width), typeof(double), typeof(SvgImageSource), 0d);

        public static readonly BindableProperty HeightProperty =
            BindableProperty.Create(nameof(Height), typeof(double), typeof(SvgImageSource), 0d);

        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(SvgImageSource), Color.Default);

        internal static Assembly ResourceAssembly { get; private set; }

        public string Source { get => (string)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }

        public double Width { get => (double)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }

        public double Height { get => (double)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }

        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }

        /// <summary>Remembers the assembly holding the SVG resources: that of <paramref name="typeHavingResource"/>, else the caller's.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RegisterAssembly(System.Type typeHavingResource = null) =>
            ResourceAssembly = typeHavingResource?.Assembly ?? Assembly.GetCallingAssembly();

        void OnSvgChanged()
        {
            var name = Source;
            Stream = token => Task.FromResult(Open(name));
        }

        static Stream Open(string name)
        {
            var resource = name == null ? null : ResourceAssembly?.GetManifestResourceNames()
                .FirstOrDefault(r => r == name || r.EndsWith("." + name));
            return resource == null ? null : ResourceAssembly.GetManifestResourceStream(resource);
        }
    }
}
