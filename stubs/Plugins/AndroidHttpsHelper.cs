// Stand-in for the Android HTTPS helper plug-in that trusts an extra certificate: a plain
// stand-in written from the callers in src/. It takes the certificate text and does nothing with it.
public static class AndroidHttpsHelper
{
    public static void AddCertificate(string certificate) { }
}
