/*
 * Holds the export options as user-scoped application settings. Each one is read and written
 * through the base class indexer under its property name, and the attribute value is its default
 * until a value is saved.
 */
using System.Configuration;

namespace Calvirix.Hipaa.App.HipaaExport.Properties
{
    /// <summary>
    /// The saved export options (user settings).
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// One synchronized instance is shared, so the settings can be read and set from more than
        /// one thread.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool OutputExcelFile { get => (bool)this["OutputExcelFile"]; set => this["OutputExcelFile"] = value; }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool UseR2Format { get => (bool)this["UseR2Format"]; set => this["UseR2Format"] = value; }

        /// <summary>
        /// Defaults to true, as XlateParameter's CombineSTs and DuplicateRow also do.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool CombineSTs { get => (bool)this["CombineSTs"]; set => this["CombineSTs"] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool DuplicateRow { get => (bool)this["DuplicateRow"]; set => this["DuplicateRow"] = value; }

        /// <summary>The delimiter's character code; 44 is the comma.</summary>
        [UserScopedSetting, DefaultSettingValue("44")]
        public int CsvDelimiter { get => (int)this["CsvDelimiter"]; set => this["CsvDelimiter"] = value; }

        /// <summary>
        /// Off by default, like XlateParameter's CsvAddNL2EOF.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool CsvAddNL2EOF { get => (bool)this["CsvAddNL2EOF"]; set => this["CsvAddNL2EOF"] = value; }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool H835ExportHeader { get => (bool)this["H835ExportHeader"]; set => this["H835ExportHeader"] = value; }
    }
}
