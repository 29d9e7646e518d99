using UnityEngine;

namespace DallaVo
{
    public static class CurrencyManager
    {
        private static bool retrievedCurrency = false;
        
        private static int currencyAmount = 0;

        /// <summary>
        /// Reads PlayerPrefs once per run and caches the result; later calls use the in-memory
        /// value. A missing key reads as 0.
        /// </summary>
        private static void GetCurrencyFromDataSource ()
        {
            if (!retrievedCurrency) {
                currencyAmount = PlayerPrefs.GetInt ("CurrencyManager_Currency");
                retrievedCurrency = true;
            }
        }
        
        public static void AddCurrency (int currency)
        {
            GetCurrencyFromDataSource ();

            // No overflow or negative check, so a negative amount lowers the balance through this
            // path.
            currencyAmount = currencyAmount + currency;

            PlayerPrefs.SetInt ("CurrencyManager_Currency", currencyAmount);
        }

        public static void RemoveCurrency (int currency)
        {
            GetCurrencyFromDataSource ();

            // A purchase may spend the balance down to 0, never below. With 10 held, spending 10
            // works and spending 11 fails.
            if (currencyAmount - currency >= 0) {		
                currencyAmount = currencyAmount - currency;
                PlayerPrefs.SetInt ("CurrencyManager_Currency", currencyAmount);
            }
        }

        public static int GetCurrency ()
        {
            GetCurrencyFromDataSource ();
            return currencyAmount;
        }
                
        public static bool CanSpendCurrency (int currency)
        {
            GetCurrencyFromDataSource ();
            // Uses the same rule as RemoveCurrency, so the two agree on whether a spend
            // goes through.
            return (currencyAmount - currency >= 0);
        }
    }
}
