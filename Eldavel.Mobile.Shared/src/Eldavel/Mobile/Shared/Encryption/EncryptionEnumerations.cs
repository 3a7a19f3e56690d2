/*
 * Short-backed enumerations naming AES modes, the algorithm, the HMAC and PBKDF2 hash choices, and
 * numbered option and schema versions, all with explicit values starting at zero.
 */
namespace Eldavel.Mobile.Shared.Encryption
{
    public enum AesMode : short
    {
        CTR = 0,
        CBC = 1
    }

    public enum Algorithm : short
    {
        AES = 0
    }

    public enum HmacAlgorithm : short
    {
        SHA1 = 0,
        SHA256 = 1
    }

    public enum Options : short
    {
        V0 = 0,
        V1 = 1
    }

    public enum Pbkdf2Prf : short
    {
        SHA1 = 0
    }

    public enum Schema : short
    {
        V0 = 0,
        V1 = 1,
        V2 = 2,
        V3 = 3
    }
}
