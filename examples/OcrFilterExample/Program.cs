using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Apps.XmlParser.ParamTab;
using VM.ModuleControl;
using VMControls.BaseInterface;

namespace OcrFilterExample
{
    /// <summary>
    /// Does the host's part for the OCR character-filter editor: builds the parameter tree from
    /// OcrFilterParams.xml, opens OCRFilterUI on its FontFilterInfo parameter in a dialog, and shows
    /// the values OK wrote to the module's parameters.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            ParamsConfig config = new ParamsConfig(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OcrFilterParams.xml"));
            AlgorithmTabRoot root = new AlgorithmTabRoot(config);

            OCRFilterUI editor = new OCRFilterUI();
            editor.SetParentNode(root.FindBaseNodeByName("FontFilterInfo"));
            Window window = new Window
            {
                Title = "OCR character filter",
                Content = editor,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize
            };
            editor.Owner = window;

            if (window.ShowDialog() == true)
            {
                MessageBox.Show(string.Join(Environment.NewLine, config.Values), window.Title);
            }
        }

        /// <summary>
        /// The module's parameters as the host keeps them: the tab file's path and the values set.
        /// </summary>
        private class ParamsConfig : IParamsConfig
        {
            public ParamsConfig(string xmlPath)
            {
                XmlPath = xmlPath;
            }

            public string XmlPath { get; }

            public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();

            public dynamic this[string name]
            {
                get { return Values[name]; }
                set { Values[name] = value; }
            }
        }
    }
}
