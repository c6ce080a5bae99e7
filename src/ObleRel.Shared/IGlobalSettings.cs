/*
 * Settings carrying the symmetric key; CSCrypto generates and saves one through SaveSettings when
 * Key is null.
 */
namespace ObleRel.Shared
{
    public interface IGlobalSettings
    {
        byte[] Key { get; set; }
        bool UseLogin { get; set; }
        void SaveSettings();
    }
}
