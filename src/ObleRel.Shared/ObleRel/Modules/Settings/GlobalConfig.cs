/*
 * Persists the key and the login flag by serializing this whole object, gzip-compressed, to the
 * global settings path.
 */
using ObleRel.Shared.Infrastructure;

namespace ObleRel.Modules.Settings
{    
    public class GlobalConfig : Shared.IGlobalSettings
    {
        public byte[] Key { get; set; }

        public bool UseLogin {get; set; }

        public void SaveSettings()
        {            
            Serialization.Serialize<GlobalConfig>(ObleRel.Shared.Paths.Instance.GlobalSettingsPath, this);            
        }
    }
}
