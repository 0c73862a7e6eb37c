/*
 * Lets a ListView sit inside a ToolStrip: the host creates its own ListView in the constructor and
 * exposes it both directly and through forwarding properties. The flag, style and image-list
 * properties read and write the hosted control, so settings made on the host and on the ListView
 * are the same state. The designer attribute offers this item only on ToolStrip surfaces.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace telvizo.configuration.client
{
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip)]
    public class ToolStripListView : ToolStripControlHost
    {
        /// <summary>
        /// The hosted control is created here and never replaced by this class, which lets
        /// ListBoxControl rely on it being a ListView.
        /// </summary>
        public ToolStripListView() : base(new ListView())
        {
        }

        public ListView ListBoxControl
        {
            // The as-cast yields null only if the hosted control is not a ListView, which the
            // constructor rules out.
            get { return Control as ListView; }
        }

        /// <summary>
        /// The base call keeps the host's standard event wiring; the cast gives typed access to the
        /// ListView being subscribed.
        /// </summary>
        protected override void OnSubscribeControlEvents(Control c)
        {
            // Call the base so the base events are connected.
            base.OnSubscribeControlEvents(c);

            // Cast the control to a ListView control.
            ListView ListBoxControl = (ListView)c;
        }

        /// <summary>
        /// Mirrors OnSubscribeControlEvents; the base call removes the standard event wiring from
        /// the control.
        /// </summary>
        protected override void OnUnsubscribeControlEvents(Control c)
        {
            // Call the base method so the basic events are unsubscribed.
            base.OnUnsubscribeControlEvents(c);

            // Cast the control to a ListView control.
            ListView ListBoxControl = (ListView)c;
        }

        /// <summary>
        /// The getter returns the ListView's own collection, so adding or removing items through it
        /// changes the hosted control at once.
        /// </summary>
        public ListView.ListViewItemCollection Items
        {
            get { return ListBoxControl.Items; }
            set { value = ListBoxControl.Items; }
        }

        /// <summary>
        /// Like Items, this gives live access to the hosted control's groups.
        /// </summary>
        public ListViewGroupCollection Groups
        {
            get { return ListBoxControl.Groups; }
            set { value = ListBoxControl.Groups; }
        }

        /// <summary>
        /// Columns likewise come straight from the hosted ListView, so headers added through it
        /// appear there.
        /// </summary>
        public ListView.ColumnHeaderCollection Columns
        {
            get { return ListBoxControl.Columns; }
            set { value = ListBoxControl.Columns; }
        }
        /// <summary>
        /// From here on, each property passes the value straight through to the same-named ListView
        /// property, both when read and when set.
        /// </summary>
        public ImageList SmallImageList
        {
            get { return ListBoxControl.SmallImageList; }
            set { ListBoxControl.SmallImageList = value; }
        }
        public ImageList LargeImageList
        {
            get { return ListBoxControl.LargeImageList; }
            set { ListBoxControl.LargeImageList = value; }
        }
        public bool CheckBoxes
        {
            get { return ListBoxControl.CheckBoxes; }
            set { ListBoxControl.CheckBoxes = value; }
        }
        public bool GridLines
        {
            get { return ListBoxControl.GridLines; }
            set { ListBoxControl.GridLines = value; }
        }
        public bool FullRowSelect
        {
            get { return ListBoxControl.FullRowSelect; }
            set { ListBoxControl.FullRowSelect = value; }
        }
        public bool HideSelection
        {
            get { return ListBoxControl.HideSelection; }
            set { ListBoxControl.HideSelection = value; }
        }
        public bool HotTracking
        {
            get { return ListBoxControl.HotTracking; }
            set { ListBoxControl.HotTracking = value; }
        }
        public bool HoverSelection
        {
            get { return ListBoxControl.HoverSelection; }
            set { ListBoxControl.HoverSelection = value; }
        }
        public bool LabelEdit
        {
            get { return ListBoxControl.LabelEdit; }
            set { ListBoxControl.LabelEdit = value; }
        }
        public bool MultiSelect
        {
            get { return ListBoxControl.MultiSelect; }
            set { ListBoxControl.MultiSelect = value; }
        }
        public bool Scrollable
        {
            get { return ListBoxControl.Scrollable; }
            set { ListBoxControl.Scrollable = value; }
        }
        public bool ShowGroups
        {
            get { return ListBoxControl.ShowGroups; }
            set { ListBoxControl.ShowGroups = value; }
        }
        public bool ShowItemToolTips
        {
            get { return ListBoxControl.ShowItemToolTips; }
            set { ListBoxControl.ShowItemToolTips = value; }
        }
        public bool LabelWrap
        {
            get { return ListBoxControl.LabelWrap; }
            set { ListBoxControl.LabelWrap = value; }
        }
        public ColumnHeaderStyle HeaderStyle
        {
            get { return ListBoxControl.HeaderStyle; }
            set { ListBoxControl.HeaderStyle = value; }
        }
        public SortOrder Sorting
        {
            get { return ListBoxControl.Sorting; }
            set { ListBoxControl.Sorting = value; }
        }
        /// <summary>
        /// Switching View changes how the hosted ListView lays out its items, for example between
        /// icons and a details grid with columns.
        /// </summary>
        public System.Windows.Forms.View View
        {
            get { return ListBoxControl.View; }
            set { ListBoxControl.View = value; }
        }
    }
}
