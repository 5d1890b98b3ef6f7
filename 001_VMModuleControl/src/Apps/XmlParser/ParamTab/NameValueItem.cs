using System;
using System.ComponentModel;
using Apps.Log;
using Dorderix.Xml;
using VMControls.BaseInterface;
using VMControls.Interface;

namespace Apps.XmlParser.ParamTab
{
    /// <summary>
    /// One named module parameter of a tab tree. GetParamUnit reads its value from the root's
    /// parameter config and SetParamUnit writes it there, both through the value's text form.
    /// </summary>
    public abstract class NameValueItem : BaseNode, INotifyPropertyChanged
    {
        public string Name;

        /// <summary>
        /// Access mode from the tab file; null on a free working copy.
        /// </summary>
        public string AccessMode;

        internal AlgorithmTabRoot Root;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Set by an editor that must save its own data whenever the parameter page is saved.
        /// </summary>
        public Action OnSaveDataEvent { get; set; }

        protected abstract string ValueText { get; set; }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The tree's root, or the item itself when it is not in a tree.
        /// </summary>
        public BaseNode GetTopBaseNode()
        {
            return (BaseNode)Root ?? this;
        }

        /// <summary>
        /// A user data block of the module that owns the tree; null when there is none.
        /// </summary>
        public byte[] InnerGetByteUserDataValue(string key)
        {
            return (Root?.Owner as IUserData)?.UserData[key];
        }

        /// <summary>
        /// 0, or the error code of the failure.
        /// </summary>
        public int GetParamUnit()
        {
            try
            {
                ValueText = Root.UserStringData[Name];
                return 0;
            }
            catch (Exception ex)
            {
                return ErrorCodeOf(ex);
            }
        }

        public int SetParamUnit()
        {
            try
            {
                Root.UserStringData[Name] = ValueText;
                return 0;
            }
            catch (Exception ex)
            {
                return ErrorCodeOf(ex);
            }
        }

        /// <summary>
        /// Asks the host, through the root's OnPreExecuteRun, to run the module once with the new
        /// values.
        /// </summary>
        public void PreExecuteRun()
        {
            Root?.OnPreExecuteRun?.Invoke(this);
        }

        private static int ErrorCodeOf(Exception ex)
        {
            LogHelper.Error(ex);
            return (ex as IVMException)?.errorCode ?? -1;
        }
    }
}
