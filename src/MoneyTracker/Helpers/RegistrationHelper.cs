/*
 * Checks a 12-character registration number and keeps a static flag saying whether the number
 * stored under the settings key "SN" passed that check. SetRegistrationKey saves a passing number,
 * then calls Refresh to reload and recheck it.
 */
using System;
using System.Security.Cryptography;

namespace MoneyTracker.Helpers
{
    public static class RegistrationHelper
    {
        static bool _isRegistred;

        internal static bool ValidateSN(string sn)
        {
            if (sn == null || sn.Length != 12)
            {
                return false;
            }

            try
            {
                // A group that int.Parse can't read throws, and the catch below turns that into
                // false.
                int i1 = int.Parse(sn.Substring(0, 4));
                int i2 = int.Parse(sn.Substring(4, 4));
                int i3 = int.Parse(sn.Substring(8, 4));


                // Integer division truncates both quotients, so the third group must equal that
                // truncated sum exactly.
                var j = ((i1 + 4) / 2 + (i2 + 5) / 3 + 5);

                return j == i3;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsRegistred()
        {
            return _isRegistred;
        }


        public static void Refresh()
        {
            var sn = MoneyTracker.Settings.Settings._Default.GetValue("SN") as string;

            if (string.IsNullOrEmpty(sn))
            {
                _isRegistred = false;
            }

            _isRegistred = ValidateSN(sn);

        }

        public static bool SetRegistrationKey(string sn)
        {
            if(ValidateSN(sn))
            {
                MoneyTracker.Settings.Settings._Default.SaveValue("SN", sn, true);
                Refresh();
                return true;
            }

            return false;
        }

    }
}
