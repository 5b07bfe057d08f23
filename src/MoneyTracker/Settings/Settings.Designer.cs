namespace MoneyTracker.Settings {
    using System;
    using System.Linq;
    
    
    /// <summary>
    /// Default Key Value Pair
    /// </summary>
    [global::System.Serializable()]
    public class KeyValuePair {
        public string Key {
            get;
            set;
        }

        public object Value {
            get;
            set;
        }
    }

    /// <summary>
    /// Settings
    /// </summary>
    public class Settings {

        private System.Collections.Generic.List<KeyValuePair> _dictionary = new System.Collections.Generic.List<KeyValuePair>();

        /// <summary>
        /// Property _Default 
        /// </summary>
        public static Settings _Default = new Settings();
        
        public Settings() {
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public void Initialize() {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<MoneyTracker.Messages.ApplicationExitMessage>(this, m => { try { this.PersistSettings(); } catch(Exception) { } });
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<MoneyTracker.Messages.ApplicationStartMessage>(this, m => { try { this.ExtractSettings(); } catch(Exception) { } });
        }

        /// <summary>
        /// PersistSettings
        /// </summary>
        private void PersistSettings() {

            if(this._dictionary != null) {
                using(var context = Data.MoneyTrackerModelContainer.New()) {
                    foreach(var set in this._dictionary) {
                        if(context.Settings.Any(s => s.Key == set.Key)) {
                            var value = context.Settings.FirstOrDefault(s => s.Key == set.Key);
                            value.Value = this.Serialize(set.Value);
                        } else {
                            context.Settings.AddObject(new MoneyTracker.Data.Setting {Key=set.Key, Value=this.Serialize(set.Value) });
                        }
                    }
                    context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// ExtractSettings
        /// </summary>
        private void ExtractSettings() {
            using(var context = Data.MoneyTrackerModelContainer.New()) {
                this._dictionary = new System.Collections.Generic.List<KeyValuePair>();
                foreach(var item in context.Settings) {
                    this._dictionary.Add(new KeyValuePair {Key=item.Key, Value=Deserialize(item.Value) });
                }
            }
        }

        private byte[] Serialize(object p) {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            bf.Serialize(stream, p);
            return stream.GetBuffer();
        }

        private object Deserialize(byte[] bytes) {
            System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            return bf.Deserialize(stream);
        }

        /// <summary>
        /// GetValue
        /// </summary>
        /// <param name="name">name</param>
        public object GetValue(string name) {
            var s = this._dictionary.Where(o => o.Key == name).FirstOrDefault();
            if(s != null) {
                return s.Value;
            }
            return null;
        }

        /// <summary>
        /// SaveValue
        /// </summary>
        /// <param name="name">name</param>
        /// <param name="value">value</param>
        /// <param name="persist">persist</param>
        internal void SaveValue(string name, object value, bool persist = false) {
            var exists = this._dictionary.Where(o => o.Key == name).FirstOrDefault();
            if(exists != null) {
                exists.Value = value;
            } else {
                var newone = new KeyValuePair { Key = name };
                this._dictionary.Add(newone);
                newone.Value = value;
            }

            if(persist) {
                using(var context = Data.MoneyTrackerModelContainer.New()) {
                    if(context.Settings.Any(s => s.Key == name)) {
                        var sett = context.Settings.FirstOrDefault(s => s.Key == name);
                        sett.Value = this.Serialize(value);
                    } else {
                        context.Settings.AddObject(new MoneyTracker.Data.Setting{Key=name, Value=this.Serialize(value) });
                    }
                    context.SaveChanges();
                }
            }
        }


    }
}
