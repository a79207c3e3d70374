using System.Configuration;

namespace Muso.Properties {

    // Mono's settings provider writes a setting that still holds its default as an empty value, which
    // the next start reads back as "" instead of the default: before each save, every value still at
    // its default is set to itself, so that it is written out.
    internal sealed partial class Settings {

        public Settings() {
            this.SettingsSaving += (sender, e) => {
                foreach (SettingsPropertyValue v in PropertyValues)
                    if (v.UsingDefaultValue)
                        v.PropertyValue = v.PropertyValue;
            };
        }
    }
}
