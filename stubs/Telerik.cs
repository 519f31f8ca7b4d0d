// Stand-in for Telerik UI for WinForms, which can't be had here: small Windows Forms controls with
// only the members that dummyReader's forms use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    /// <summary>
    /// An entry of a menu. Menu items and separators both derive from it.
    /// </summary>
    public class RadItem : ToolStripMenuItem
    {
        public ContentAlignment TextAlignment
        {
            get { return this.TextAlign; }
            set { this.TextAlign = value; }
        }
    }
}

namespace Telerik.WinControls.UI
{
    public class RadMenu : MenuStrip, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RadMenuItem : RadItem
    {
        public ToolStripItemCollection Items
        {
            get { return this.DropDownItems; }
        }

        /// <summary>
        /// Shown beside the text, as the item's shortcut.
        /// </summary>
        public string HintText
        {
            get { return this.ShortcutKeyDisplayString; }
            set { this.ShortcutKeyDisplayString = value; }
        }
    }

    public class RadMenuSeparatorItem : RadItem
    {
        public RadMenuSeparatorItem()
        {
            this.Enabled = false;
        }

        public override Size GetPreferredSize(Size constrainingSize)
        {
            return new Size(1, 7);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int y = this.Height / 2;
            e.Graphics.DrawLine(SystemPens.ControlDark, 28, y, this.Width - 2, y);
        }
    }

    public class RadPageView : TabControl
    {
    }

    public class RadPageViewPage : TabPage
    {
    }

    public class RadButton : Button
    {
    }

    public class RadGroupBox : GroupBox
    {
    }

    public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs args);

    public class StateChangedEventArgs : EventArgs
    {
    }

    public class RadCheckBox : CheckBox
    {
        public event StateChangedEventHandler ToggleStateChanged;

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            if (ToggleStateChanged != null)
            {
                ToggleStateChanged(this, new StateChangedEventArgs());
            }
        }
    }

    public class RootElement
    {
        public Size MinSize { get; set; }
    }
}

namespace Telerik.WinControls.UI.Docking
{
    public enum DockWindowInsertOrder
    {
        Default,
        ToBack,
        InFront
    }

    public enum SplitPanelSizeMode
    {
        Auto,
        Absolute,
        Relative,
        Fill
    }

    public class DocumentManager
    {
        public DockWindowInsertOrder DocumentInsertOrder { get; set; }
    }

    public class SizeInfo
    {
        public SplitPanelSizeMode SizeMode { get; set; }
    }

    /// <summary>
    /// The tab strip that holds the documents of a RadDock.
    /// </summary>
    public class DocumentContainer : TabControl, ISupportInitialize
    {
        private readonly RootElement rootElement = new RootElement();
        private readonly SizeInfo sizeInfo = new SizeInfo();

        public RootElement RootElement
        {
            get { return rootElement; }
        }

        public SizeInfo SizeInfo
        {
            get { return sizeInfo; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// One tab of the dock, hosting one form.
    /// </summary>
    public class DockWindow : TabPage
    {
        public Form Form { get; private set; }

        public DockWindow(Form form)
        {
            this.Form = form;
            this.Text = form.Text;
            form.TextChanged += (sender, e) => this.Text = form.Text;
            form.TopLevel = false;
            form.FormBorderStyle = FormBorderStyle.None;
            form.Dock = DockStyle.Fill;
            this.Controls.Add(form);
        }
    }

    /// <summary>
    /// With AutoDetectMdiChildren set, each form made an MDI child of the form that holds the dock
    /// is taken out of the MDI client and shown as a tabbed document instead.
    /// </summary>
    public class RadDock : Panel, ISupportInitialize
    {
        private readonly DocumentManager documentManager = new DocumentManager();
        private readonly RootElement rootElement = new RootElement();
        private DocumentContainer mainDocumentContainer;
        private Form hostForm;
        private readonly List<Form> pendingForms = new List<Form>();

        public bool AutoDetectMdiChildren { get; set; }
        public bool IsCleanUpTarget { get; set; }
        public bool ShowItemToolTips { get; set; }

        public DocumentManager DocumentManager
        {
            get { return documentManager; }
        }

        public RootElement RootElement
        {
            get { return rootElement; }
        }

        public DocumentContainer MainDocumentContainer
        {
            get { return mainDocumentContainer; }
            set
            {
                mainDocumentContainer = value;
                mainDocumentContainer.Dock = DockStyle.Fill;
            }
        }

        public Form[] MdiChildren
        {
            get
            {
                return DockWindows.Select(window => window.Form).ToArray();
            }
        }

        public DockWindow[] DockWindows
        {
            get
            {
                AddPendingForms();
                return mainDocumentContainer.TabPages.Cast<DockWindow>().ToArray();
            }
        }

        public DockWindow ActiveWindow
        {
            get
            {
                AddPendingForms();
                return (DockWindow)mainDocumentContainer.SelectedTab;
            }
            set { mainDocumentContainer.SelectedTab = value; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// Closes the window's form. The tab goes only when the form really closed, since its
        /// FormClosing handler may cancel.
        /// </summary>
        public void CloseWindow(DockWindow window)
        {
            if (window == null)
            {
                return;
            }
            window.Form.Close();
            if (window.Form.IsDisposed)
            {
                mainDocumentContainer.TabPages.Remove(window);
                window.Dispose();
            }
        }

        public void CloseAllWindows()
        {
            foreach (DockWindow window in DockWindows)
            {
                CloseWindow(window);
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (hostForm != null)
            {
                hostForm.ControlAdded -= HostForm_ControlAdded;
            }
            hostForm = this.Parent as Form;
            if (hostForm != null)
            {
                hostForm.ControlAdded += HostForm_ControlAdded;
            }
        }

        private void HostForm_ControlAdded(object sender, ControlEventArgs e)
        {
            // The MDI client stays hidden, so no child is ever created as an MDI window.
            if (e.Control is MdiClient)
            {
                e.Control.Visible = false;
                e.Control.ControlAdded += MdiClient_ControlAdded;
            }
        }

        /// <summary>
        /// A form that becomes an MDI child is taken out of the MDI client, before it is created,
        /// and hosted in a new tab, which creates and loads it. That happens once the code that
        /// made it a child has returned, or before, when the dock is asked for its windows.
        /// </summary>
        private void MdiClient_ControlAdded(object sender, ControlEventArgs e)
        {
            Form form = e.Control as Form;
            if (AutoDetectMdiChildren && form != null)
            {
                pendingForms.Add(form);
                BeginInvoke(new MethodInvoker(AddPendingForms));
            }
        }

        private void AddPendingForms()
        {
            while (pendingForms.Count > 0)
            {
                Form form = pendingForms[0];
                pendingForms.RemoveAt(0);
                if (form.IsDisposed || form.MdiParent == null)
                {
                    continue;
                }
                RemoveMdiWindowManager(form);
                form.MdiParent = null;
                DockWindow window = new DockWindow(form);
                mainDocumentContainer.TabPages.Add(window);
                mainDocumentContainer.SelectedTab = window;
            }
        }

        /// <summary>
        /// Mono's MDI window manager stays subscribed to the form's events after MdiParent is
        /// cleared, and then fails on them.
        /// </summary>
        private static void RemoveMdiWindowManager(Form form)
        {
            FieldInfo field = typeof(Form).GetField("window_manager", BindingFlags.NonPublic | BindingFlags.Instance);
            object manager = field == null ? null : field.GetValue(form);
            if (manager == null)
            {
                return;
            }
            string[,] handlers = {
                { "TextChanged", "FormTextChangedHandler" },
                { "SizeChanged", "FormSizeChangedHandler" },
                { "LocationChanged", "FormLocationChangedHandler" },
                { "VisibleChanged", "FormVisibleChangedHandler" },
                { "Closed", "FormClosed" } };
            for (int i = 0; i < handlers.GetLength(0); i++)
            {
                MethodInfo method = manager.GetType().GetMethod(handlers[i, 1], BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (method != null)
                {
                    typeof(Form).GetEvent(handlers[i, 0]).RemoveEventHandler(form, Delegate.CreateDelegate(typeof(EventHandler), manager, method));
                }
            }
        }
    }
}
