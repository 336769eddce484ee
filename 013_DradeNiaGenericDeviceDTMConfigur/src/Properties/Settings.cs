namespace DradeNia.GenericDeviceDTM.Configurator.Properties
{
    internal sealed partial class Settings
    {
        /// <summary>
        /// Sets every setting to its own value before saving: mono's settings provider writes a
        /// setting that still holds its default as an empty value, which would replace the default
        /// on the next start.
        /// </summary>
        public override void Save()
        {
            foreach (global::System.Configuration.SettingsProperty property in Properties)
            {
                this[property.Name] = this[property.Name];
            }
            base.Save();
        }
    }
}
