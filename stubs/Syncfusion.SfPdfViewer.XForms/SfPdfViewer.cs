// Stands in for SfPdfViewer, its Toolbar, DocumentSaveInitiatedEventArgs and PdfViewerResourceManager of package Syncfusion.Xamarin.SfPdfViewer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    /// <summary>
    /// Holds the document stream; pages are not drawn. Drawn with plain Forms views: a Label telling the document is open and
    /// the toolbar's "Save" Button, whose click raises <see cref="DocumentSaveInitiated"/> with the document stream.
    /// </summary>
    public class SfPdfViewer : ContentView
    {
        public static readonly BindableProperty InputFileStreamProperty =
            BindableProperty.Create(nameof(InputFileStream), typeof(Stream), typeof(SfPdfViewer), propertyChanged: (b, o, n) => ((SfPdfViewer)b).ShowDocument());

        readonly Label document = new Label();
        readonly Button save = new Button { Text = "Save" };

        public SfPdfViewer()
        {
            Toolbar = new Toolbar(this);
            save.Clicked += (s, e) => DocumentSaveInitiated?.Invoke(this, new DocumentSaveInitiatedEventArgs());
            Content = new StackLayout { Children = { document, save } };
            ShowDocument();
        }

        public event EventHandler<DocumentSaveInitiatedEventArgs> DocumentSaveInitiated;

        public Stream InputFileStream { get => (Stream)GetValue(InputFileStreamProperty); set => SetValue(InputFileStreamProperty, value); }

        public bool AllowHyperlinkNavigation { get; set; } = true;

        public bool BookmarkNavigationEnabled { get; set; } = true;

        public Toolbar Toolbar { get; }

        internal void SetSaveVisible(bool visible) => save.IsVisible = visible && InputFileStream != null;

        void ShowDocument()
        {
            var stream = InputFileStream;
            document.Text = stream == null ? "No PDF document"
                : stream.CanSeek ? $"PDF document, {stream.Length} bytes" : "PDF document";
            SetSaveVisible(!Toolbar.Hidden.Contains("save"));
        }
    }

    public class Toolbar
    {
        readonly SfPdfViewer viewer;

        internal Toolbar(SfPdfViewer viewer) => this.viewer = viewer;

        internal HashSet<string> Hidden { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Hides or shows a toolbar item by name ("save", "annotation", "bookmark", ...).</summary>
        public void SetToolbarItemVisibility(string toolbarItemName, bool visible)
        {
            if (visible)
                Hidden.Remove(toolbarItemName);
            else
                Hidden.Add(toolbarItemName);
            viewer.SetSaveVisible(!Hidden.Contains("save"));
        }
    }

    public class DocumentSaveInitiatedEventArgs : EventArgs
    {
    }

    public static class PdfViewerResourceManager
    {
        public static ResourceManager Manager { get; set; }
    }
}
