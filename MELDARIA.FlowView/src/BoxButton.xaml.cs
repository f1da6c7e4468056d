/*
 * A selectable tile control that stands for one ALControlBase object taken from its DataContext.
 * It offers copy, paste and clear of that object's data through a right-click menu, the clipboard
 * and drag and drop. Setting the DataContext stores the object in ActiveObject and binds
 * ProtectionLevel and UserLevelType to it. A change to either reruns the virtual
 * OnProtectionLevelChanged, which subclasses extend to enable or disable their own controls. A
 * left or right click marks the box active, which recolours it and raises BoxButtonSelect.
 * Clipboard and drag data are keyed by the object's runtime type name, so a paste accepts only
 * data from an object of the same type, and only when the logged-on level permits editing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;
using MELDARIA.WPFHelper;
using MELDARIA.ALControlLib;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.D2K.Command;
using MELDARIA.D2K.Data;
using MELDARIA.D2K.Data.Properties;

namespace MELDARIA.FlowView
{
    public partial class BoxButton : UserControl
    {
        /// <summary>
        /// Bubbling routed events let a containing view learn which box was selected without wiring
        /// each box separately; BoxButtonSelect is raised only when IsActive changes from false to
        /// true.
        /// </summary>
        public static readonly RoutedEvent BoxButtonSelectEvent = EventManager.RegisterRoutedEvent("BoxButtonSelect", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(BoxButton));
        public static readonly RoutedEvent BoxButtonMouseEnterEvent = EventManager.RegisterRoutedEvent("BoxButtonMouseEnter", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(BoxButton));
        public static readonly RoutedEvent BoxButtonMouseLeaveEvent = EventManager.RegisterRoutedEvent("BoxButtonMouseLeave", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(BoxButton));

        /// <summary>
        /// Changing IsActive recolours the background through OnIsActivePropertyChanged; the
        /// default is false, so a new box starts in the normal colour.
        /// </summary>
        private static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(
            "IsActive", typeof(bool), typeof(BoxButton),
            new PropertyMetadata(false, new PropertyChangedCallback(OnIsActivePropertyChanged)));
        /// <summary>
        /// Bound to the ActiveObject's ProtectionLevel when the DataContext changes; each new value
        /// reruns the edit-permission refresh through OnProtectionLevelChanged.
        /// </summary>
        public static readonly DependencyProperty ProtectionLevelProperty = DependencyProperty.Register(
            "ProtectionLevel", typeof(ProtectionLevel), typeof(BoxButton),
            new FrameworkPropertyMetadata(new PropertyChangedCallback(OnProtectionLevelChanged)));
        /// <summary>
        /// Bound to the ActiveObject's UserLevelType; a change is routed to the same refresh as a
        /// ProtectionLevel change.
        /// </summary>
        public static readonly DependencyProperty UserLevelTypeProperty = DependencyProperty.Register(
            "UserLevelType", typeof(UserLevelType), typeof(BoxButton),
            new FrameworkPropertyMetadata(new PropertyChangedCallback(OnUserLevelTypeChanged)));
        /// <summary>
        /// Set on a left press and cleared on release or when the pointer leaves;
        /// BoxButton_QueryCursor starts a drag only while this is set.
        /// </summary>
        private bool m_bMouseDown;
        public Popup m_popup;

        /// <summary>
        /// Wires every pointer and drag handler to this instance; a failure is logged and rethrown,
        /// so construction fails rather than leaving a partly wired control.
        /// </summary>
        public BoxButton()
        {
            try
            {
                this.InitializeComponent();
                this.DataContextChanged += new DependencyPropertyChangedEventHandler(Box_DataContextChanged);
                this.Loaded += new RoutedEventHandler(BoxButton_Loaded);
                this.m_BoxButton.MouseDoubleClick += new MouseButtonEventHandler(this.BoxButton_MouseDoubleClick);
                this.MouseEnter += new MouseEventHandler(this.BoxButton_MouseEnter);
                this.MouseLeave += new MouseEventHandler(this.BoxButton_MouseLeave);
                this.QueryCursor += new QueryCursorEventHandler(this.BoxButton_QueryCursor);
                this.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.BoxButton_PreviewMouseLeftButtonDown);
                this.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(this.BoxButton_PreviewMouseLeftButtonUp);
                this.MouseLeftButtonDown += new MouseButtonEventHandler(this.BoxButton_MouseLeftButtonDown);
                this.MouseRightButtonDown += new MouseButtonEventHandler(this.BoxButton_MouseRightButtonDown);
                this.DragEnter += new DragEventHandler(this.BoxButton_DragEnter);
                this.DragLeave += new DragEventHandler(this.BoxButton_DragLeave);
                this.DragOver += new DragEventHandler(this.BoxButton_DragOver);
                this.Drop += new DragEventHandler(this.BoxButton_Drop);
                // Without AllowDrop the DragEnter, DragOver and Drop handlers above would never
                // receive drops onto this box.
                this.AllowDrop = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Subclasses return true to get the meter colour when active and to turn off the context
        /// menu, copying and dragging (through IsEnableContextMenuBox).
        /// </summary>
        public virtual bool IsMeterBox
        {
            get { return false; }
        }

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        public ProtectionLevel ProtectionLevel
        {
            get { return (ProtectionLevel)GetValue(ProtectionLevelProperty); }
            set { SetValue(ProtectionLevelProperty, value); }
        }

        public UserLevelType UserLevelType
        {
            get { return (UserLevelType)GetValue(UserLevelTypeProperty); }
            set { SetValue(UserLevelTypeProperty, value); }
        }

        /// <summary>
        /// Set only in Box_DataContextChanged when the new context is an ALControlBase; it stays
        /// null until then and keeps the last such object if the context later changes to another
        /// type.
        /// </summary>
        public INotifyPropertyChanged ActiveObject { get; private set; }

        /// <summary>
        /// Format name for clipboard and drag data: the full runtime type name of ActiveObject. For
        /// example, data copied from an object of type A is offered only to boxes whose
        /// ActiveObject is also an A. ActiveObject must already be set.
        /// </summary>
        private string DataFormat
        {
            get { return ActiveObject.GetType().FullName; }
        }


        public event RoutedEventHandler BoxButtonSelect
        {
            add { AddHandler(BoxButtonSelectEvent, value); }
            remove { RemoveHandler(BoxButtonSelectEvent, value); }
        }

        public event RoutedEventHandler BoxButtonMouseEnter
        {
            add { AddHandler(BoxButtonMouseEnterEvent, value); }
            remove { RemoveHandler(BoxButtonMouseEnterEvent, value); }
        }

        public event RoutedEventHandler BoxButtonMouseLeave
        {
            add { AddHandler(BoxButtonMouseLeaveEvent, value); }
            remove { RemoveHandler(BoxButtonMouseLeaveEvent, value); }
        }

        /// <summary>
        /// The bindings are attached on Loaded so that the context-menu items, whose CommandTarget
        /// is this box, find their Execute and CanExecute handlers here. Copy depends on
        /// IsEnableCopyPasteBox, paste on IsEnablePaste of the current clipboard, and clear on
        /// IsEnableClearBox.
        /// </summary>
        void BoxButton_Loaded(object sender, RoutedEventArgs e)
        {
            #region ContextMenu Binding

            var cmdCopy = new CommandBinding(
                    D2KAppCommands.BoxButtonCopy,
                    (x, evt) =>
                    {
                        CopyBoxData();
                        return;
                    },
                    (x, evt) =>
                    {
                        evt.CanExecute = IsEnableCopyPasteBox();
                        return;
                    });

            var cmdPaste = new CommandBinding(
                    D2KAppCommands.BoxButtonPaste,
                    (x, evt) =>
                    {
                        // The clipboard is read when the command runs, so what gets pasted is
                        // whatever is on it at that moment, not when the menu opened.
                        PasteBoxData(Clipboard.GetDataObject());
                        return;
                    },
                    (x, evt) =>
                    {
                        evt.CanExecute = IsEnablePaste(Clipboard.GetDataObject());
                        return;
                    });

            var cmdClear = new CommandBinding(
                    D2KAppCommands.BoxButtonClear,
                    (x, evt) =>
                    {
                        ClearBoxData();
                        return;
                    },
                    (x, evt) =>
                    {
                        evt.CanExecute = IsEnableClearBox();
                        return;
                    });

            this.CommandBindings.Add(cmdCopy);
            this.CommandBindings.Add(cmdPaste);
            this.CommandBindings.Add(cmdClear);

            #endregion

        }


        /// <summary>
        /// Empty hook for subclasses; the constructor attaches it to the inner element's
        /// double-click.
        /// </summary>
        public virtual void BoxButton_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// The preview (tunnelling) event fires before nested controls can handle the press, so
        /// selection and the drag flag are set even when the click lands on a button inside the
        /// template.
        /// </summary>
        void BoxButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                m_bMouseDown = true;
                this.RaiseBoxButtonSelectEvent();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        void BoxButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                m_bMouseDown = false;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Selects again on the bubbling event; after the preview handler has set IsActive, this
        /// call does nothing.
        /// </summary>
        void BoxButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.RaiseBoxButtonSelectEvent();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        void stereoborder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.RaiseBoxButtonSelectEvent();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        void BoxButton_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                this.SetBoxButtonMouseOverActive(true);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Clearing the flag here means a drag can start only while the pointer is still over the
        /// control with the button held.
        /// </summary>
        void BoxButton_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                this.SetBoxButtonMouseOverActive(false);
                m_bMouseDown = false;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        /// <summary>
        /// Same effect as BoxButton_MouseEnter: switches to the hover border colour.
        /// </summary>
        void stereoborder_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                this.SetBoxButtonMouseOverActive(true);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Same effect as BoxButton_MouseLeave: restores the border and clears the pending-drag
        /// flag.
        /// </summary>
        void stereoborder_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                this.SetBoxButtonMouseOverActive(false);
                m_bMouseDown = false;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        /// <summary>
        /// Acts as a pointer-move check while the left button is held. Moving from the inner
        /// rectangle into the edge band tested by IsOutOfThisBoxButton starts a drag. DoDragDrop
        /// blocks until the drag ends.
        /// </summary>
        void BoxButton_QueryCursor(object sender, QueryCursorEventArgs e)
        {
            try
            {
                if (m_bMouseDown == true)
                {
                    System.Windows.Point cursor = e.GetPosition(this);
                    if (IsOutOfThisBoxButton(cursor))
                    {
                        DoBoxButtonDrag();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Selects the box first, then builds a new menu on every right-click. A meter box gets no
        /// menu assigned here.
        /// </summary>
        void BoxButton_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                RaiseBoxButtonSelectEvent();

                if (IsEnableContextMenuBox())
                {
                    ContextMenu contextmenu = new ContextMenu();

                    // Builds one menu item. CommandTarget is this box, so CanExecute and Execute
                    // reach the bindings added in BoxButton_Loaded whatever has focus. The item
                    // itself is the CommandParameter, and Tag and Header are set only when a value
                    // is given.
                    var addItem = new Func<
                        ItemCollection, RoutedUICommand, object, string, MenuItem>(
                        (items, command, objParameter, sHeader) =>
                        {
                            MenuItem item = new MenuItem();
                            if (command != null)
                            {
                                item.Command = command;
                                item.CommandTarget = this;
                            }
                            if (objParameter != null)
                            {
                                item.Tag = objParameter;
                            }
                            if (sHeader != null)
                            {
                                item.Header = sHeader;
                            }
                            item.CommandParameter = item;

                            items.Add(item);

                            return item;
                        });

                    addItem(contextmenu.Items, D2KAppCommands.BoxButtonCopy, null, MELDARIA.D2K.Data.Properties.Resources.EDIT_COPY);
                    addItem(contextmenu.Items, D2KAppCommands.BoxButtonPaste, null, MELDARIA.D2K.Data.Properties.Resources.EDIT_PASTE);
                    addItem(contextmenu.Items, D2KAppCommands.BoxButtonClear, null, MELDARIA.D2K.Data.Properties.Resources.EDIT_CLEAR);

                    this.ContextMenu = contextmenu;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #region DragDrop/CopyPaste

        /// <summary>
        /// Sets the effect to None when the dragged data can't be pasted here; otherwise the
        /// effects offered by the source are left as they are.
        /// </summary>
        private void BoxButton_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                if (!this.IsEnablePaste(e.Data))
                {
                    e.Effects = DragDropEffects.None;
                }

                e.Handled = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void BoxButton_DragLeave(object sender, DragEventArgs e)
        {
            try
            {
                if (!this.IsEnablePaste(e.Data))
                {
                    e.Effects = DragDropEffects.None;
                }

                e.Handled = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Checked again on every move: Copy when editing is allowed and the data has this box's
        /// type format, otherwise None. Marking the event handled keeps parent handlers from
        /// overriding the effect.
        /// </summary>
        private void BoxButton_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                if (this.IsEnablePaste(e.Data))
                {
                    e.Effects = DragDropEffects.Copy;
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                }

                e.Handled = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Unhooks the cursor handler so no new drag can start from this box while the paste runs;
        /// the finally block hooks it back even if pasting throws. The box is selected only when
        /// PasteData reports success.
        /// </summary>
        private void BoxButton_Drop(object sender, DragEventArgs e)
        {
            try
            {
                this.QueryCursor -= new QueryCursorEventHandler(BoxButton_QueryCursor);

                if (this.IsEnablePaste(e.Data))
                {

                    using (ChangeCursor cc = new ChangeCursor(Cursors.Wait))
                    {

                        if (this.PasteBoxData(e.Data))
                        {
                            this.RaiseBoxButtonSelectEvent();
                        }
                    }

                }

                e.Handled = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
            finally
            {
                this.QueryCursor += new QueryCursorEventHandler(BoxButton_QueryCursor);
            }
        }
        #endregion


        /// <summary>
        /// Static callback that forwards to the instance virtual, so subclasses can refresh their
        /// controls. Exceptions are logged and not rethrown.
        /// </summary>
        private static void OnProtectionLevelChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                var box = d as BoxButton;
                if (box != null)
                {
                    box.OnProtectionLevelChanged();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private static void OnUserLevelTypeChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                var box = d as BoxButton;
                if (box != null)
                {
                    box.OnUserLevelTypeChanged();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Contexts that are not ALControlBase are ignored, and earlier bindings stay in place.
        /// Otherwise both permission properties are bound to the object, so later changes on it
        /// reach the callbacks. Subclass constructors add their own handler after this one, so this
        /// one runs first.
        /// </summary>
        private void Box_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var data = e.NewValue as ALControlBase;
            if (data == null)
            {
                return;
            }

            this.ActiveObject = data;

            var bindingProtectionLevel = new Binding("ProtectionLevel");
            bindingProtectionLevel.Source = this.ActiveObject;
            bindingProtectionLevel.NotifyOnTargetUpdated = true;
            this.SetBinding(BoxButton.ProtectionLevelProperty, bindingProtectionLevel);

            var bindingUserLevelType = new Binding("UserLevelType");
            bindingUserLevelType.Source = this.ActiveObject;
            bindingUserLevelType.NotifyOnTargetUpdated = true;
            this.SetBinding(BoxButton.UserLevelTypeProperty, bindingUserLevelType);
        }


        /// <summary>
        /// The new value is turned into a string and parsed back. A null value becomes an empty
        /// string, fails to parse and leaves the colour unchanged.
        /// </summary>
        private static void OnIsActivePropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = d as BoxButton;
            if (box == null)
            {
                return;
            }

            var newValue = (e.NewValue ?? string.Empty).ToString();
            bool isActive;
            if (!bool.TryParse(newValue, out isActive))
            {
                return;
            }

            box.SetBoxButtonActiveExpression(isActive);
        }

        #region Commands

        /// <summary>
        /// Looks up the template by key (FindResource throws if the key is missing), sets it on the
        /// inner element and applies it at once, so the subclass BindObject methods can find named
        /// parts with Template.FindName.
        /// </summary>
        protected bool ApplyBoxTemplate(string resourceKey)
        {
            ControlTemplate controlTemplate = this.FindResource(resourceKey) as
                ControlTemplate;
            m_BoxButton.Template = controlTemplate;
            return m_BoxButton.ApplyTemplate();
        }

        /// <summary>
        /// Shows the lock mark exactly when editing is not allowed at the current logon level.
        /// </summary>
        protected virtual void OnProtectionLevelChanged()
        {
            m_lockMark.Visibility = IsEnableEdit() == true ? Visibility.Collapsed : Visibility.Visible;
        }

        protected virtual void OnUserLevelTypeChanged()
        {
            this.OnProtectionLevelChanged();
        }

        /// <summary>
        /// Editing is allowed when the box's protection level does not exceed the logged-on level.
        /// For example, a protection level equal to the logon level returns true, and one step
        /// higher returns false.
        /// </summary>
        protected bool IsEnableEdit()
        {
            if (ProtectionLevel <= DataDynamic.UserLogonLevel)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// An active meter box takes the meter colour and any other active box the active colour;
        /// an inactive box gets the normal colour.
        /// </summary>
        public void SetBoxButtonActiveExpression(bool bActive)
        {
            if (bActive)
            {
                if (!IsMeterBox)
                {
                    m_BoxButton.Background = ColorAttribute.GetAttribute(BoxButtonParts.Active);
                }
                else
                {
                    m_BoxButton.Background = ColorAttribute.GetAttribute(BoxButtonParts.Meter);
                }
            }
            else
            {
                m_BoxButton.Background = ColorAttribute.GetAttribute(BoxButtonParts.Normal);
            }
        }

        /// <summary>
        /// The hover state changes only the border brush, so it never hides the active or normal
        /// background.
        /// </summary>
        public void SetBoxButtonMouseOverActive(bool bActive)
        {
            if (bActive)
            {
                m_BoxButton.BorderBrush = ColorAttribute.GetAttribute(BoxButtonParts.BboardActive);
            }
            else
            {
                m_BoxButton.BorderBrush = ColorAttribute.GetAttribute(BoxButtonParts.BboardNormal);
            }
        }
        /// <summary>
        /// Only the change to active raises the event, so repeated clicks on a box that is already
        /// active raise it once. The same holds for the preview and bubbling handlers of one click.
        /// </summary>
        private void RaiseBoxButtonSelectEvent()
        {
            if (!this.IsActive)
            {
                this.IsActive = true;
                RaiseEvent(new RoutedEventArgs(BoxButtonSelectEvent));
            }
        }
        /// <summary>
        /// Starts a copy-only drag that carries the serialized data; with the base
        /// IsEnableCopyPasteBox, a meter box starts none.
        /// </summary>
        private void DoBoxButtonDrag()
        {
            try
            {
                BoxButton box = this;
                if (box != null && box.IsEnableCopyPasteBox() == true)
                {
                    DragDrop.DoDragDrop(box, box.GetDataObject(), DragDropEffects.Copy);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// When serialization yields null, the DataObject comes back empty, so a drag still starts
        /// but no box will accept it.
        /// </summary>
        public DataObject GetDataObject()
        {
            DataObject data = new DataObject();

            object objData = SerializeData();
            if (objData != null)
            {
                data.SetData(DataFormat, objData);
            }

            return data;
        }

        /// <summary>
        /// When serialization yields null, the clipboard is left unchanged.
        /// </summary>
        public void CopyBoxData()
        {
            object objData = SerializeData();
            if (objData != null)
            {
                Clipboard.SetData(DataFormat, objData);
            }
        }

        /// <summary>
        /// Any exception from the control's serializer is swallowed and turned into null, which
        /// callers treat as nothing to copy.
        /// </summary>
        private object SerializeData()
        {
            object ret = null;

            var control = ActiveObject as ALControlBase;
            if (control != null)
            {
                try
                {
                    ret = control.SerializeData();
                }
                catch (Exception)
                {
                }
            }

            return ret;
        }

        /// <summary>
        /// Edit rights and format are checked again because both the paste command and Drop arrive
        /// here. The result is the control's own success value, which Drop uses to decide whether
        /// to select the box.
        /// </summary>
        private bool PasteBoxData(IDataObject objData)
        {
            if (!IsEnablePaste(objData))
            {
                return false;
            }

            var control = ActiveObject as ALControlBase;
            if (control == null)
            {
                return false;
            }

            var data = objData.GetData(DataFormat);
            return control.PasteData(data);
        }

        /// <summary>
        /// There is no permission check here; the Clear command reaches this only after
        /// IsEnableClearBox has allowed it through CanExecute.
        /// </summary>
        private void ClearBoxData()
        {
            var control = ActiveObject as ALControlBase;
            if (control != null)
            {
                control.ClearData();
            }
        }

        /// <summary>
        /// Checks run in order: edit rights, non-null data, then the type-name format. A box
        /// without edit rights therefore returns false before DataFormat is evaluated.
        /// </summary>
        protected bool IsEnablePaste(IDataObject objData)
        {
            if (!IsEnableEdit())
            {
                return false;
            }

            if (objData == null)
            {
                return false;
            }

            if (objData.GetDataPresent(DataFormat))
            {
                return true;
            }

            return false;
        }

        public bool IsEnableContextMenuBox()
        {
            if (IsMeterBox)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Virtual so subclasses can narrow copying and dragging. By default any non-meter box
        /// allows both without checking edit rights, unlike paste and clear.
        /// </summary>
        protected virtual bool IsEnableCopyPasteBox()
        {
            if (!IsEnableContextMenuBox())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clearing needs both edit rights and a box that is not a meter box.
        /// </summary>
        public bool IsEnableClearBox()
        {
            if (!IsEnableEdit())
            {
                return false;
            }

            if (!IsEnableContextMenuBox())
            {
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// In coordinates relative to this control, the point counts as out when x is at most 10 or
        /// at least 65, or y is at most 5 or at least 60. For example, (30, 30) returns false and
        /// (66, 30) returns true.
        /// </summary>
        bool IsOutOfThisBoxButton(System.Windows.Point pt)
        {
            bool bResult = false;
            if ((pt.X <= 10.0) ||
                (pt.X >= 65.0) ||
                (pt.Y <= 5.0) ||
                (pt.Y >= 60.0))
            {
                bResult = true;
            }

            return bResult;
        }

    }
}
