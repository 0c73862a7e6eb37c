// Properties.Resources: typed access to the client's images (Resources.resx, blank placeholders).
namespace telvizo.configuration.client.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("telvizo.configuration.client.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap SaveOn
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("SaveOn", null); }
        }

        internal static global::System.Drawing.Bitmap add21
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("add21", null); }
        }

        internal static global::System.Drawing.Bitmap arrow_down_blue
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("arrow_down_blue", null); }
        }

        internal static global::System.Drawing.Bitmap arrow_up_blue
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("arrow_up_blue", null); }
        }

        internal static global::System.Drawing.Bitmap check2
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("check2", null); }
        }

        internal static global::System.Drawing.Bitmap copy
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("copy", null); }
        }

        internal static global::System.Drawing.Bitmap debug_ok
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("debug_ok", null); }
        }

        internal static global::System.Drawing.Bitmap debug_stop
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("debug_stop", null); }
        }

        internal static global::System.Drawing.Bitmap debug_view1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("debug_view1", null); }
        }

        internal static global::System.Drawing.Bitmap disk_blue
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("disk_blue", null); }
        }

        internal static global::System.Drawing.Bitmap document
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("document", null); }
        }

        internal static global::System.Drawing.Bitmap error16
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("error16", null); }
        }

        internal static global::System.Drawing.Bitmap exit
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("exit", null); }
        }

        internal static global::System.Drawing.Bitmap exit1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("exit1", null); }
        }

        internal static global::System.Drawing.Bitmap export1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("export1", null); }
        }

        internal static global::System.Drawing.Bitmap find
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("find", null); }
        }

        internal static global::System.Drawing.Bitmap forbidden
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("forbidden", null); }
        }

        internal static global::System.Drawing.Bitmap funnel_edit
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("funnel_edit", null); }
        }

        internal static global::System.Drawing.Bitmap import1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("import1", null); }
        }

        internal static global::System.Drawing.Bitmap information16
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("information16", null); }
        }

        internal static global::System.Drawing.Bitmap media_play
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("media_play", null); }
        }

        internal static global::System.Drawing.Bitmap media_step_forward
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("media_step_forward", null); }
        }

        internal static global::System.Drawing.Bitmap media_stop
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("media_stop", null); }
        }

        internal static global::System.Drawing.Bitmap note_information
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("note_information", null); }
        }

        internal static global::System.Drawing.Bitmap preferences
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("preferences", null); }
        }

        internal static global::System.Drawing.Bitmap recycle
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("recycle", null); }
        }

        internal static global::System.Drawing.Bitmap recycle1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("recycle1", null); }
        }

        internal static global::System.Drawing.Bitmap refresh
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("refresh", null); }
        }

        internal static global::System.Drawing.Bitmap replace2
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("replace2", null); }
        }

        internal static global::System.Drawing.Bitmap save_as
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("save_as", null); }
        }

        internal static global::System.Drawing.Bitmap selection_view
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("selection_view", null); }
        }

        internal static global::System.Drawing.Bitmap stop
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("stop", null); }
        }

        internal static global::System.Drawing.Bitmap undo
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("undo", null); }
        }

        internal static global::System.Drawing.Bitmap unknown
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("unknown", null); }
        }

        internal static global::System.Drawing.Bitmap warning16
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("warning16", null); }
        }

        internal static global::System.Drawing.Bitmap window_view
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("window_view", null); }
        }
    }
}
