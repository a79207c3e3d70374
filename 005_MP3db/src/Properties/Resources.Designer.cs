namespace MP3db.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MP3db.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string album_css {
            get {
                return ResourceManager.GetString("album_css", resourceCulture);
            }
        }
        
        internal static string album_html {
            get {
                return ResourceManager.GetString("album_html", resourceCulture);
            }
        }
        
        internal static string album_js {
            get {
                return ResourceManager.GetString("album_js", resourceCulture);
            }
        }
        
        internal static string albums_css {
            get {
                return ResourceManager.GetString("albums_css", resourceCulture);
            }
        }
        
        internal static string albums_js {
            get {
                return ResourceManager.GetString("albums_js", resourceCulture);
            }
        }
        
        internal static string artist_css {
            get {
                return ResourceManager.GetString("artist_css", resourceCulture);
            }
        }
        
        internal static string base_css {
            get {
                return ResourceManager.GetString("base_css", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap c1 {
            get {
                object obj = ResourceManager.GetObject("c1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap c2 {
            get {
                object obj = ResourceManager.GetObject("c2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap c3 {
            get {
                object obj = ResourceManager.GetObject("c3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string cookies_js {
            get {
                return ResourceManager.GetString("cookies_js", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap cross {
            get {
                object obj = ResourceManager.GetObject("cross", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap edit_16 {
            get {
                object obj = ResourceManager.GetObject("edit_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap external {
            get {
                object obj = ResourceManager.GetObject("external", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string filteredTracks_css {
            get {
                return ResourceManager.GetString("filteredTracks_css", resourceCulture);
            }
        }
        
        internal static string filteredTracks_html {
            get {
                return ResourceManager.GetString("filteredTracks_html", resourceCulture);
            }
        }
        
        internal static string filteredTracks_js {
            get {
                return ResourceManager.GetString("filteredTracks_js", resourceCulture);
            }
        }
        
        internal static string generic_js {
            get {
                return ResourceManager.GetString("generic_js", resourceCulture);
            }
        }
        
        internal static string mark_js {
            get {
                return ResourceManager.GetString("mark_js", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap muso {
            get {
                object obj = ResourceManager.GetObject("muso", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string skel_html {
            get {
                return ResourceManager.GetString("skel_html", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap srch_16 {
            get {
                object obj = ResourceManager.GetObject("srch_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string track_css {
            get {
                return ResourceManager.GetString("track_css", resourceCulture);
            }
        }
        
        internal static string track_html {
            get {
                return ResourceManager.GetString("track_html", resourceCulture);
            }
        }
        
        internal static string track_js {
            get {
                return ResourceManager.GetString("track_js", resourceCulture);
            }
        }
        
        internal static string tree_css {
            get {
                return ResourceManager.GetString("tree_css", resourceCulture);
            }
        }
        
        internal static string tree_html {
            get {
                return ResourceManager.GetString("tree_html", resourceCulture);
            }
        }
        
        internal static string tree_js {
            get {
                return ResourceManager.GetString("tree_js", resourceCulture);
            }
        }
        
        internal static string wait_html {
            get {
                return ResourceManager.GetString("wait_html", resourceCulture);
            }
        }
        
        internal static string welcome_css {
            get {
                return ResourceManager.GetString("welcome_css", resourceCulture);
            }
        }
        
        internal static string welcome_html {
            get {
                return ResourceManager.GetString("welcome_html", resourceCulture);
            }
        }
        
        internal static byte[] zoom_cur {
            get {
                object obj = ResourceManager.GetObject("zoom_cur", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static string zoom_js {
            get {
                return ResourceManager.GetString("zoom_js", resourceCulture);
            }
        }
    }
}
