/*
 * Entity Framework entity for a stored setting: a required string Key, an optional byte array
 * Value, and an Id that is the entity key. Key is not the entity key, so nothing in this class
 * stops two settings from sharing a key.
 */
namespace MoneyTracker.Data
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MoneyTrackerModel", Name="Setting")]
    [global::System.Serializable()]
    public partial class Setting : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Setting object.
        /// </summary>
        /// <param name="key">Initial value of the Key property.</param>
        /// <param name="id">Initial value of the Id property.</param>
        public static Setting CreateSetting(global::System.String key, long id)
        {
            // Key is set before Id, but the order does not matter because neither setter reads the
            // other. Value stays null.
            Setting setting = new Setting();
            setting.Key = key;
            setting.Id = id;
            return setting;
        }

        #endregion

        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.String Key
        {
            get
            {
                return _Key;
            }
            set
            {
                this.ReportPropertyChanging("Key");
                // False rejects a null Key by throwing. Any string, including an empty one, is
                // accepted.
                this._Key = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Key");
            }
        }
        private global::System.String _Key;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Byte[] Value
        {
            get
            {
                // The getter passes the stored array through GetValidValue instead of returning
                // the field directly.
                return global::System.Data.Objects.DataClasses.StructuralObject.GetValidValue(_Value);
            }
            set
            {
                this.ReportPropertyChanging("Value");
                // True allows null, so a setting can exist with no value. The bytes are taken
                // without any check of their length or content.
                this._Value = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Value");
            }
        }
        /// <summary>
        /// Null until a value is assigned. The byte layout is whatever the caller wrote.
        /// </summary>
        private global::System.Byte[] _Value;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public long Id
        {
            get
            {
                return _Id;
            }
            set
            {
                // Unlike Key and Value, Id skips notification when the new value equals the
                // current one.
                if (_Id != value)
                {
                    this.ReportPropertyChanging("Id");
                    this._Id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("Id");
                }
            }
        }
        private long _Id;

        #endregion
    }
}
