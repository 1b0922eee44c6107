namespace Dordevel
{
    public static class DordevelTestDevices
    {
        /// <summary>
        /// Device ids whose AdMob requests are test requests.
        /// </summary>
        public static string[] AdmobTestDevices = new string[0];
    }
}
