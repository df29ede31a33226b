namespace WindowsFormsApplication1.Properties {
    
    
    // User-scoped settings: window places and states of the dialogs, the chooser's filter box and
    // the list of localized record fields.
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0, 0, 0")]
        public global::System.Drawing.Rectangle EditPosition {
            get {
                return ((global::System.Drawing.Rectangle)(this["EditPosition"]));
            }
            set {
                this["EditPosition"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.Forms.FormWindowState EditState {
            get {
                return ((global::System.Windows.Forms.FormWindowState)(this["EditState"]));
            }
            set {
                this["EditState"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0, 0, 0")]
        public global::System.Drawing.Rectangle FieldsPosition {
            get {
                return ((global::System.Drawing.Rectangle)(this["FieldsPosition"]));
            }
            set {
                this["FieldsPosition"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.Forms.FormWindowState FieldsState {
            get {
                return ((global::System.Windows.Forms.FormWindowState)(this["FieldsState"]));
            }
            set {
                this["FieldsState"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0, 0, 0")]
        public global::System.Drawing.Rectangle StringsPosition {
            get {
                return ((global::System.Drawing.Rectangle)(this["StringsPosition"]));
            }
            set {
                this["StringsPosition"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.Forms.FormWindowState StringsState {
            get {
                return ((global::System.Windows.Forms.FormWindowState)(this["StringsState"]));
            }
            set {
                this["StringsState"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SearchCheckBox {
            get {
                return ((bool)(this["SearchCheckBox"]));
            }
            set {
                this["SearchCheckBox"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection RecordFields {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["RecordFields"]));
            }
            set {
                this["RecordFields"] = value;
            }
        }
    }
}
