/*
 * Backs one row of a saved-template list whose commands delete, move up, move down and rename that
 * template. Each command first refuses to act while the owning module reports it is running. It
 * then writes a keyed request into the module's parameter object, and only if that write succeeds
 * does it change the list passed in as the command parameter. Id is the row's 1-based position,
 * and Index and every request use Id minus one as the zero-based index. Reordering also swaps
 * ModelIndex with the neighbouring row and marks the item's template data as needing a save.
 */
using Apps.Localization;
using Apps.Log;
using Mvvm.Commands;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using VM.Controls;
using VMControls.BaseInterface;
using VMControls.Interface;

namespace VM.ModuleControl
{
    public class ModelItem : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Each row owns its own template data instance; the move commands set its save flag, and
        /// every command returns early when it is null.
        /// </summary>
        public FeaturepatMatch3DDialogDataBase modelData = new FeaturepatMatch3DDialogDataBase();

        /// <summary>
        /// Starts at -1 until assigned; the move commands swap this value with the neighbour's, so
        /// it follows the row while Id is left unchanged here.
        /// </summary>
        public int ModelIndex = -1;

        private int _Id = 1;
        /// <summary>
        /// Public field: writing it directly skips the Name change notification.
        /// </summary>
        public string _Name = string.Empty;

        private Mvvm.Commands.DelegateCommand<System.Collections.Generic.IList<object>> _DelCommand = null;
        private Mvvm.Commands.DelegateCommand<System.Collections.Generic.IList<object>> _UpCommand = null;
        private Mvvm.Commands.DelegateCommand<System.Collections.Generic.IList<object>> _DownCommand = null;
        private Mvvm.Commands.DelegateCommand<object> _ModelNameTextChangedCommand = null;
        private Mvvm.Commands.DelegateCommand<object> _ModelNameGotFocusCommand = null;
     
        /// <summary>
        /// Parameter object the requests are written to; it is cast to IUserBytesData or
        /// IUserStringData per request, and a failed cast ends up in the surrounding catch.
        /// </summary>
        protected IParamsConfig OwnerModuleParam;        
        /// <summary>
        /// Used only to ask whether the module is running.
        /// </summary>
        protected IVMRun OwnerModule;

        public ModelItem(VMControls.BaseInterface.IParamsConfig moduleParam, VMControls.Interface.IVMRun module)
        {
            this.OwnerModuleParam = moduleParam;
            this.OwnerModule = module;
        }
        public int Id
        {
            get { return this._Id; }
            set
            {
                // Assigning the same value raises nothing.
                if (this._Id != value)
                {
                    this._Id = value;
                    NotifyPropertyChanged("Id");

                    // Index has no setter and is derived from Id, so its change is raised here as
                    // well.
                    NotifyPropertyChanged("Index");
                }
            }
        }

        public int Index
        {
            // Zero-based form of Id; for Id 1 this is 0.
            get { return this._Id-1; }
           
        }

        public string Name
        {
            get { return this._Name; }
            set
            {
                if (this._Name != value)
                {
                    this._Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        public virtual System.Windows.Input.ICommand DelCommand
        {
            get
            {
                // Commands are built on first read and cached, so a binding always receives the
                // same instance.
                if (this._DelCommand == null)
                    _DelCommand = new DelegateCommand<System.Collections.Generic.IList<object>>(DelCmdExecute);
                return this._DelCommand;
            }
        }

        /// <summary>
        /// obj is the bound list that holds this row. The module is told first; if that write
        /// throws, the error is logged and the list is left as it was.
        /// </summary>
        protected virtual void DelCmdExecute(System.Collections.Generic.IList<object> obj)
        {
            Apps.Log.LogHelper.Info("Delete model start.");
            if (GetIsBusy())
            {
                DorderixMessageBox.Show(AppLocalizationService.GetLang("Lang_PlzLoopStop"), MessageIcons.Warning, false);
                Apps.Log.LogHelper.Info("Process is running, abondon.");
                return;
            }
            if (obj != null)
            {                
                if (this.modelData == null || this.OwnerModuleParam == null)return;
                try
                {
                    // For Id 3 this sends the text "2", encoded as UTF-8 bytes.
                    string index = (this.Id - 1).ToString();
                    Apps.Log.LogHelper.Info(String.Format("Want to delete model, index={0}.", index));
                    ((IUserBytesData)this.OwnerModuleParam)["DeleteCandidateByIndex"] = System.Text.Encoding.UTF8.GetBytes(index);
                }
                catch (Exception e)
                {
                    Apps.Log.LogHelper.Error(String.Format("Delete model fail:{0}.", e.Message));
                    return ;
                }
                // The row is removed only after the module accepted the delete, keeping the list
                // and the module in step.
                obj.Remove(this);
                // Deleting the last row also sends a clear-all request with an empty string value.
                if(obj.Count == 0)
                {
                    try
                    {
                        string index = (this.Id - 1).ToString();
                        Apps.Log.LogHelper.Info(String.Format("List is empty, try to delete all models."));
                        ((IUserStringData)this.OwnerModuleParam)["ClearCandidate"] = "";
                        Apps.Log.LogHelper.Info(String.Format("Delete all models done."));
                    }
                    catch (Exception e)
                    {
                        Apps.Log.LogHelper.Error(String.Format("Delete all models fail:{0}.", e.Message));
                        return;
                    }
                }
            }
            // Also reached when obj is null, in which case nothing was changed.
            Apps.Log.LogHelper.Info("Delete model end.");
        }

        public virtual System.Windows.Input.ICommand UpCommand
        {
            get
            {
                if (this._UpCommand == null)
                    _UpCommand = new DelegateCommand<System.Collections.Generic.IList<object>>(UpCmdExecute);
                return this._UpCommand;
            }
        }

        /// <summary>
        /// Relies on Id matching the row's 1-based position in obj; the first row (Id 1) cannot
        /// move up, and nothing is sent for it.
        /// </summary>
        protected virtual void UpCmdExecute(System.Collections.Generic.IList<object> obj)
        {
            Apps.Log.LogHelper.Info("Move up model start.");
            if (GetIsBusy())
            {
                DorderixMessageBox.Show(AppLocalizationService.GetLang("Lang_PlzLoopStop"), MessageIcons.Warning, false);
                Apps.Log.LogHelper.Info("Process is running, abondon.");
                return;
            }
            if (obj != null)
            {
                int index = this.Id;
                if (index > 1)
                {
                    if (this.modelData == null || this.OwnerModuleParam == null) return;
                    try
                    {
                        string target = (this.Id - 1).ToString();
                        Apps.Log.LogHelper.Info(String.Format("Want to move up model, index={0}.", target));
                        ((IUserBytesData)this.OwnerModuleParam)["UpCandidate"] = System.Text.Encoding.UTF8.GetBytes(target);
                    }
                    catch (Exception e)
                    {
                        Apps.Log.LogHelper.Error(String.Format("Move up error:{0}", e.Message));
                        return;
                    }                   
                   
                    // For Id 3 the row above sits at obj[1]; its ModelIndex is exchanged with this
                    // row's before the row is moved.
                    Swap(ref (obj[index - 2] as ModelItem).ModelIndex, ref this.ModelIndex);

                    // Removing this row from position Id-1 leaves earlier positions unchanged, so
                    // inserting at Id-2 puts it directly before its old neighbour. For Id 3 the
                    // row leaves position 2 and is inserted at 1.
                    obj.Remove(this);
                    obj.Insert(index - 2, this);


                   // Flags the template data as needing a save after the reorder.
                   this.modelData.NeedSaveModelData = true;
                }
            }
            Apps.Log.LogHelper.Info("Move up model end.");
        }

        /// <summary>
        /// Exchanges two int fields in place through ref, so the two rows trade ModelIndex values.
        /// </summary>
        private void Swap(ref int source, ref int target)
        {
            int temp = source;
            source = target;
            target = temp;
        }

        public virtual System.Windows.Input.ICommand DownCommand
        {
            get
            {
                if (this._DownCommand == null)
                    _DownCommand = new DelegateCommand<System.Collections.Generic.IList<object>>(DownCmdExecute);
                return this._DownCommand;
            }
        }

        /// <summary>
        /// The last row (Id equal to obj.Count) cannot move down. Like the up command, this assumes
        /// Id is the row's 1-based position.
        /// </summary>
        protected virtual void DownCmdExecute(System.Collections.Generic.IList<object> obj)
        {
            Apps.Log.LogHelper.Info("Move down model start.");
            if (GetIsBusy())
            {
                DorderixMessageBox.Show(AppLocalizationService.GetLang("Lang_PlzLoopStop"), MessageIcons.Warning, false);
                Apps.Log.LogHelper.Info("Process is running, abondon.");
                return;
            }
            if (obj != null)
            {
                int index = this.Id;
                if (index < obj.Count)
                {

                    if (this.modelData == null || this.OwnerModuleParam == null) return;
                    try
                    {
                        // Sends the zero-based index of this row, not of its target slot.
                        string target = (this.Id - 1).ToString();
                        Apps.Log.LogHelper.Info(String.Format("Want to move down model, index={0}.", target));
                        ((IUserBytesData)this.OwnerModuleParam)["DownCandidate"] = System.Text.Encoding.UTF8.GetBytes(target);
                    }
                    catch
                    {
                        // A failed write returns here without changing the list.
                        return;
                    }
                   
                    // obj[Id] is the next row down. Removing this row shifts that neighbour back
                    // to position Id-1, so inserting at Id places this row after it. For Id 2 in a
                    // list of 4, the row leaves position 1, its neighbour moves from 2 to 1, and
                    // the row is inserted at 2.
                    Swap(ref (obj[index] as ModelItem).ModelIndex, ref this.ModelIndex);
                    obj.Remove(this);
                    obj.Insert(index, this);

                    this.modelData.NeedSaveModelData = true;

                }
            }
            Apps.Log.LogHelper.Info("Move down model end.");
        }

        public virtual System.Windows.Input.ICommand ModelNameTextChangedCommand
        {
            get
            {
                if (this._ModelNameTextChangedCommand == null)
                    _ModelNameTextChangedCommand = new Mvvm.Commands.DelegateCommand<object>(ModelNameTextChangedCommandExcute);
                return this._ModelNameTextChangedCommand;
            }
        }
        /// <summary>
        /// Runs only when the sender is a TextBox. The module is told which template is being
        /// edited before the new name is sent. If that selection fails, a warning is shown and the
        /// name is not sent.
        /// </summary>
        protected virtual void ModelNameTextChangedCommandExcute(object sender)
        {
            if (sender is System.Windows.Controls.TextBox)
            {
                if (this.modelData == null || this.OwnerModuleParam == null) return;
                try
                {
                    Apps.Log.LogHelper.Info(String.Format("Want to change model name,index={0}.", this.Id - 1));
                    ((IUserStringData)this.OwnerModuleParam)["ChooseSpareModelIndex"] = (this.Id - 1).ToString();
                }
                catch (Exception ex)
                {
                    DorderixMessageBox.Show(AppLocalizationService.GetLang("Lang_Feature"), AppLocalizationService.GetLang("Lang_ModuErrtoEdit"), MessageIcons.Warning, false);
                    Apps.Log.LogHelper.Error(String.Format("Choose model fail,errorcode={0}.", ex.Message));
                    return;
                }
                try
                {
                    // Holds the new name typed in the box, not an index; it is sent as UTF-8
                    // bytes.
                    string modelIndex = (sender as System.Windows.Controls.TextBox).Text;
                    Apps.Log.LogHelper.Info(String.Format("Want to change model name, target name={0}.",modelIndex));
                    ((IUserBytesData)this.OwnerModuleParam)["ChangeSpareModelName"] = Encoding.UTF8.GetBytes(modelIndex);
                }
                catch (Exception cex)
                {
                    DorderixMessageBox.Show(AppLocalizationService.GetLang("Lang_Feature"), AppLocalizationService.GetLang("Lang_ModuErrtoEdit"), MessageIcons.Warning, false);
                    Apps.Log.LogHelper.Error(String.Format("Set model name fail,errorcode={0}.", cex.Message));
                }
            }
        }
        public System.Windows.Input.ICommand ModelNameGotFocusCommand
        {
            get
            {
                if (this._ModelNameGotFocusCommand == null)
                    _ModelNameGotFocusCommand = new Mvvm.Commands.DelegateCommand<object>(ModelNameGotFocusCommandExcute);
                return this._ModelNameGotFocusCommand;
            }
        }
        /// <summary>
        /// Focusing a row's editor selects that row in the ListView, so the edited row and the
        /// selection agree. It acts only when the sender is a ListView that contains this item and
        /// currently has a different selection.
        /// </summary>
        protected virtual void ModelNameGotFocusCommandExcute(object sender)
        {
            if (sender is System.Windows.Controls.ListView)
            {
                System.Windows.Controls.ListView GridbindingListView = sender as System.Windows.Controls.ListView;
                if (GridbindingListView.Items.Contains(this))
                {
                    if (GridbindingListView.SelectedItem != this)
                    {
                        GridbindingListView.SelectedItem = this;
                    }
                }
            }
        }      
        /// <summary>
        /// With no owning module the row counts as idle, so the commands proceed.
        /// </summary>
        protected virtual bool GetIsBusy()
        {

            if (this.OwnerModule == null)
            {
                return false;
            }
            return OwnerModule.IsRunning;
        }

    }
}
