using System;
using System.Runtime.InteropServices;
using MelmeTor;
using MelmeTor.Logging;
using MelmeTor.Model;

namespace CalvaTia {
    [ComVisible(true)]
    [ProgId("CalvaTia.Connect")]
    [Guid("F4CF8339-C97C-46B7-BBF0-A749D6E9E069")]
    public partial class Connect : Extensibility.IDTExtensibility2,
                           Microsoft.Office.Core.ICustomTaskPaneConsumer,
                           Microsoft.Office.Core.IRibbonExtensibility {

        /// <summary>
        /// Initializes a new instance of the CalvaTia.Connect class.
        /// </summary>
        public Connect() {
        }

        /// <summary>
        /// Initializes a new instance of the CalvaTia.Connect class with a container for dependency injection.
        /// </summary>
        public Connect(Container container) {
            this.Container = container;
        }

        /// <summary>
        /// Gets or sets the Container object.
        /// </summary>
        public Container Container { get; set; }

        /// <summary>
        /// Gets or sets the PptApi object.
        /// </summary>
        [Inject]
        public CalvaTia.PptApi.PptApi PptApi { get; set; }

        /// <summary>
        /// Gets or sets the Ribbon object.
        /// </summary>
        [Inject]
        public CalvaTia.Ribbon.Ribbon Ribbon { get; set; }

        /// <summary>
        /// Called when the add-in is loaded by the host application.
        /// </summary>
        public void OnConnection(object application, Extensibility.ext_ConnectMode connectMode, object addInInst, ref Array custom) {
            // The SlideProof container is created and initialized only here, at load, on the host's
            // Application (unless one was given to the constructor); its start creates PptApi and
            // Ribbon, which are injected from it. CTPFactoryAvailable stores the task-pane factory
            // only if this has already run; otherwise the factory is dropped.
            Execute.Call(w.axo(1580200955), () => { 
                if (Utils.IsNull(this.Container)) {
                    this.Container = new SlideProof(application as Microsoft.Office.Interop.PowerPoint.Application);
                    this.Container.Init();
                }
                this.Container.ResolveDependencies(this);
            });
        }

        /// <summary>
        /// Called when the add-in is unloaded by the host application.
        /// </summary>
        public void OnDisconnection(Extensibility.ext_DisconnectMode removeMode, ref Array custom) {
            Execute.Call(() => {
                if (Utils.IsNotNull(this.Container)) {
                    this.Container.Exit();
                }
            });
        }

        /// <summary>
        /// Called when the host application begins to shut down; OnDisconnection follows.
        /// </summary>
        public void OnBeginShutdown(ref Array custom) {
            Logger.Debug("OnBeginShutdown");
        }
        
        /// <summary>
        /// Called when the set of loaded add-ins changes.
        /// </summary>
        public void OnAddInsUpdate(ref Array custom) {
            Logger.Debug(w.axo(1580200792));
        }

        /// <summary>
        /// Called after the host application has completed loading.
        /// </summary>
        public void OnStartupComplete(ref Array custom) {
            Logger.Debug(w.axo(1580200079));
        }

        /// <summary>
        /// Returns an XML string for the ribbon UI.
        /// </summary>
        public string GetCustomUI(string ribbonID) {
            // Ribbon is injected from the container in OnConnection. While it is still null (the
            // start stopped before creating it), an empty layout string is returned instead of throwing.
            return Execute.Call(w.axo(1580200169), () => Utils.IsNotNull(this.Ribbon) ? this.Ribbon.XML.ToString() : string.Empty);
        }

        /// <summary>
        /// Called when the ribbon is loaded.
        /// </summary>
        public void OnLoad(Microsoft.Office.Core.IRibbonUI ribbonUi) {
            Execute.Call(w.axo(1580199960), () => {
                // The injected Ribbon, the container's component, gets the host's ribbon handle;
                // a new Ribbon here would be one that the container never initializes, without
                // IconLoader. The icon callbacks reach IconLoader through this object.
                this.Ribbon.RibbonUI = ribbonUi;
            });
        }

        /// <summary>
        /// Retrieves whether a control is visible.
        /// </summary>
        public bool OnGetVisibleObject(Microsoft.Office.Core.IRibbonControl control) {
            return Execute.Call(() => {
                return true;
            });
        }

        /// <summary>
        /// Retrieves the label for a control.
        /// </summary>
        public string OnGetLabel(Microsoft.Office.Core.IRibbonControl control) {
            return Execute.Call(() => {
                return string.Empty;
            });
        }

        /// <summary>
        /// Retrieves the supertip for a control.
        /// </summary>
        public string OnGetSupertip(Microsoft.Office.Core.IRibbonControl control) {
            return Execute.Call(() => {
                return string.Empty;
            });
        }

        /// <summary>
        /// Retrieves the description for a control.
        /// </summary>
        public string OnGetDescription(Microsoft.Office.Core.IRibbonControl control) {
            return Execute.Call(() => {
                return string.Empty;
            });
        }

        /// <summary>
        /// Retrieves whether a control is enabled.
        /// </summary>
        public bool OnGetEnabled(Microsoft.Office.Core.IRibbonControl control) {
            return Execute.Call(() => {
                return true;
            });
        }

        /// <summary>
        /// Retrieves whether a control is visible.
        /// </summary>
        public bool OnGetVisible(Microsoft.Office.Core.IRibbonControl control) {
            return Execute.Call(() => {
                MelmeTor.Model.Commands.CommandBase command = this.Container.CommandById(control.Id);
                // An id with no registered command hides the control rather than failing.
                return Utils.IsNotNull(command) && command.IsVisible.Value;
            });
        }

        /// <summary>
        /// Called when a standard button control is pressed.
        /// </summary>
        public void OnAction(Microsoft.Office.Core.IRibbonControl control) {
            Execute.Call(() => {
                MelmeTor.Model.Commands.CommandBase command = this.Container.CommandById(control.Id);
                if (Utils.IsNotNull(command) && command.CanExecute(null)) {
                    // On/off commands must be wired to OnToggleAction, which sets their checked
                    // state. Reaching them through a plain button is treated as a wiring error,
                    // and the exception is raised inside Execute.Call.
                    ThrowUtils.ThrowIfTrue<InvalidOperationException>(command is MelmeTor.Model.Commands.CommandCustomOnOff, w.axo(1580200513));
                    ThrowUtils.ThrowIfTrue<InvalidOperationException>(command is MelmeTor.Model.Commands.CommandOnOff, w.axo(1580200854));
                    command.Execute(null);
                }
                else {
                    Logger.Debug(w.axo(1580200925), control.Id);
                }
            });
        }

        /// <summary>
        /// Called when a MSO (Microsoft Office) button control is pressed.
        /// </summary>
        public void OnMsoActionWithDefault(Microsoft.Office.Core.IRibbonControl control, ref bool cancelDefault) {
            Execute.Call(() => {
                // Built-in control ids are looked up under a composed id, so they resolve to
                // separate commands from the add-in's own controls.
                MelmeTor.Model.Commands.CommandBase command = this.Container.CommandById(string.Format(w.axo(1580187124), w.axo(1580175015), control.Id));
                if (Utils.IsNotNull(command) && command.CanExecute(null)) {
                    command.Execute(null);
                }
                else {
                    Logger.Debug(w.axo(1580200925), control.Id);
                }
            });

            // This is set outside Execute.Call, so it is assigned even when the command lookup or
            // execution throws. A false value lets the host still run its built-in action after
            // ours.
            cancelDefault = false;
        }

        /// <summary>
        /// Called when a toggle button control is pressed.
        /// </summary>
        public void OnToggleAction(Microsoft.Office.Core.IRibbonControl control, bool isPressed) {
            Execute.Call(() => {
                MelmeTor.Model.Commands.CommandBase command = this.Container.CommandById(control.Id);
                if (Utils.IsNotNull(command) && command.CanExecute(null)) {
                    // A custom on/off command whose state differs from the host's pressed flag runs
                    // as a command, so its before and after events fire; running flips its state to
                    // the flag. A plain on/off command takes the flag. Any other command is executed
                    // on every toggle.
                    if (command is MelmeTor.Model.Commands.CommandCustomOnOff) {
                        if ((command as MelmeTor.Model.Commands.CommandCustomOnOff).IsChecked != isPressed) {
                            command.Execute(null);
                        }
                    }
                    else if (command is MelmeTor.Model.Commands.CommandOnOff) {
                        (command as MelmeTor.Model.Commands.CommandOnOff).IsChecked = isPressed;
                    }
                    else {
                        command.Execute(null);
                    }
                }
            });
        }

        /// <summary>
        /// Retrieves the image for a control.
        /// </summary>
        public System.Drawing.Bitmap OnGetImage(Microsoft.Office.Core.IRibbonControl control) {
            return Execute.Call(() => { 
                System.Drawing.Bitmap ret = null;

                string id = control.Id;
                // Ids that contain the marker but lack the excluded prefix are command paths.
                // Their icon comes from the command's IconId, at the size encoded in the path. Any
                // other id is loaded directly as an icon name. If no command matches a path id,
                // the resulting failure surfaces inside Execute.Call.
                if (id.Contains(w.axo(1580173884)) && !id.StartsWith(w.axo(1580179598))) {
                    MelmeTor.Model.CommandPath commandPath = new MelmeTor.Model.CommandPath(id);
                    MelmeTor.Model.Commands.CommandBase command = this.Container.CommandById(id);
                    ret = this.Ribbon.IconLoader.LoadBitmapById(command.IconId, commandPath.Size);
                }
                else {
                    ret = this.Ribbon.IconLoader.LoadBitmap(id);
                }

                return ret;
            });

        }

        /// <summary>
        /// Retrieves the number of items available for a dropDown, comboBox, or gallery control.
        /// </summary>
        public int OnGetItemCount(Microsoft.Office.Core.IRibbonControl control) {
            // All item callbacks assume the control id names a CommandMenu. Any other command, or
            // a missing one, throws inside Execute.Call. The host passes index in the range 0 to
            // count minus 1.
            return Execute.Call(() => (this.Container.CommandById(control.Id) as MelmeTor.Model.Commands.CommandMenu).Commands.Count);
        }

        /// <summary>
        /// Retrieves the ID for one item in a dropDown, comboBox, or gallery control.
        /// </summary>
        public string OnGetItemID(Microsoft.Office.Core.IRibbonControl control, int index) {
            return Execute.Call(() => (this.Container.CommandById(control.Id) as MelmeTor.Model.Commands.CommandMenu).Commands[index].Title.Id);
        }

        /// <summary>
        /// Retrieves the label for one item in a dropDown, comboBox, or gallery control.
        /// </summary>
        public string OnGetItemLabel(Microsoft.Office.Core.IRibbonControl control, int index) {
            return Execute.Call(() => (this.Container.CommandById(control.Id) as MelmeTor.Model.Commands.CommandMenu).Commands[index].Title.ToString());
        }

        /// <summary>
        /// Retrieves the screentip for one item in a dropDown, comboBox, or gallery control.
        /// </summary>
        public string OnGetItemSupertip(Microsoft.Office.Core.IRibbonControl control, int index) {
            return Execute.Call(() => (this.Container.CommandById(control.Id) as MelmeTor.Model.Commands.CommandMenu).Commands[index].Description.ToString());
        }

        /// <summary>
        /// Called by a dropdown or combobox control when the user selects an item.
        /// </summary>
        public void OnItemAction(Microsoft.Office.Core.IRibbonControl control, string selectedId, int index) {
            // The item is picked by index; selectedId is not consulted.
            Execute.Call(() => (this.Container.CommandById(control.Id) as MelmeTor.Model.Commands.CommandMenu).Commands[index].Execute(null));
        }

        /// <summary>
        /// Retrieves the image for the specified item in a dropDown, comboBox, or gallery control.
        /// </summary>
        public System.Drawing.Bitmap OnGetItemImage(Microsoft.Office.Core.IRibbonControl control, int index) {
            return Execute.Call(() => {
                MelmeTor.Model.Commands.CommandMenu menu = this.Container.CommandById(control.Id) as MelmeTor.Model.Commands.CommandMenu;
                MelmeTor.Model.CommandPath commandPath = new MelmeTor.Model.CommandPath(control.Id);
                MelmeTor.Model.Commands.CommandBase command = menu.Commands[index];
                MelmeTor.Model.CommandPath path = MelmeTor.Model.CommandPath.CreateWithConfig(commandPath.Configuration, command.Title.Id);
                return this.Ribbon.IconLoader.LoadBitmapById(command.IconId, commandPath.Size);
            });
        }

        /// <summary>
        /// Retrieves a reference to a menu, represented by an XML fragment.
        /// </summary>
        public string OnGetDynamicMenuContent(Microsoft.Office.Core.IRibbonControl control) {
            return Execute.Call(() => {
                MelmeTor.Model.Commands.CommandBase command = this.Container.CommandById(control.Id);
                return Utils.IsNotNull(command) ? CalvaTia.Ribbon.Models.RibbonXmlUtils.CreateDynamicMenuCommands(command as MelmeTor.Model.Commands.CommandMenu, control.Id) : string.Empty;
            });
        }

        /// <summary>
        /// Retrieves the pressed state for a toggle button control.
        /// </summary>
        public bool OnGetPressed(Microsoft.Office.Core.IRibbonControl control) {
            return Execute.Call(() => {
                MelmeTor.Model.Commands.CommandBase command = this.Container.CommandById(control.Id);
                // CommandCustomOnOff and CommandOnOff report their IsChecked, as set by
                // OnToggleAction, as the pressed state.
                return (command is MelmeTor.Model.Commands.CommandCustomOnOff && (command as MelmeTor.Model.Commands.CommandCustomOnOff).IsChecked)
                    || (command is MelmeTor.Model.Commands.CommandOnOff && (command as MelmeTor.Model.Commands.CommandOnOff).IsChecked);
            });
        }

        /// <summary>
        /// Gets the number of items in the gallery.
        /// </summary>
        public Int32 OnGalleryGetItemCount(Microsoft.Office.Core.IRibbonControl control) {
            // A control that is not a colour gallery reports 0 items, so the host shows nothing
            // rather than failing.
            return Execute.Call(() => Utils.IfNotNull(this.Container.CommandById(control.Id) as CalvaTia.Configuration.Commands.CommandColorGallery, (sd) => { return sd.ItemCount(); }, 0));
        }

        /// <summary>
        /// Gets the ID of an item in the gallery.
        /// </summary>
        public string OnGalleryGetItemId(Microsoft.Office.Core.IRibbonControl control, int index) {
            return Execute.Call(() => Utils.IfNotNull(this.Container.CommandById(control.Id) as CalvaTia.Configuration.Commands.CommandColorGallery, (sd) => { return sd.ItemId(index); }));
        }

        /// <summary>
        /// Gets the image of an item in the gallery.
        /// </summary>
        public System.Drawing.Bitmap OnGalleryGetItemImage(Microsoft.Office.Core.IRibbonControl control, int index) {
            return Execute.Call(() => Utils.IfNotNull(this.Container.CommandById(control.Id) as CalvaTia.Configuration.Commands.CommandColorGallery, (sd) => { return sd.ItemImage(index); }));
        }

        /// <summary>
        /// Represents the callback function for the gallery dropDown button.
        /// </summary>
        public void OnGalleryButtonAction(Microsoft.Office.Core.IRibbonControl control) {
            Execute.Call(() => {
                // The gallery's split button is bound to an on/off command. Pressing it switches
                // that command on instead of executing it, and it never switches it off.
                MelmeTor.Model.Commands.CommandOnOff command = this.Container.CommandById(control.Id) as MelmeTor.Model.Commands.CommandOnOff;
                if (Utils.IsNotNull(command) && command.CanExecute(null)) {
                    command.IsChecked = true;
                }
            });
        }

        /// <summary>
        /// Represents the callback function for when an item is selected from the gallery.
        /// </summary>
        public void OnGalleryOnAction(Microsoft.Office.Core.IRibbonControl control, System.String id, int index) {
            Execute.Call(() => {
                CalvaTia.Configuration.Commands.CommandColorGallery gallery = this.Container.CommandById(control.Id) as CalvaTia.Configuration.Commands.CommandColorGallery;
                if (Utils.IsNotNull(gallery)) {
                    // A missing gallery is ignored silently, unlike the item callbacks above.
                    gallery.ExecuteCommand(index);
                }
            });
        }

        /// <summary>
        /// Called when the Office runtime makes its CTP factory available to this add-in.
        /// </summary>
        public void CTPFactoryAvailable(Microsoft.Office.Core.ICTPFactory ctpFactoryInst) {
            Execute.Call(w.axo(1580200002), () => { 
                if (Utils.IsNotNull(this.PptApi)) {
                    this.PptApi.CtpFactory = ctpFactoryInst;
                    this.Container.ComponentByType<WindowManagement.WindowManagement>().InitViews();
                }
            });
        }

    }
}
