/*
 * Declares the calls a platform plugin client implements to start the ad service with an account
 * id and to pass a log level and user targeting details.
 */
namespace InMobiAds.Common {
    internal interface IInMobiPluginClient {
        void Init(string accountId);
        void SetLogLevel(string logLevel);
        void SetAge (int age);
        void SetAgeGroup (string ageGroup);
        void SetAreaCode (string areaCode);
        void SetPostalCode (string postalCode);
        void SetLocationWithCityStateCountry (string city, string state, string country);
        void SetYearOfBirth (int yearOfBirth);
        void SetGender (string gender);
        void SetEducation (string education);
        void SetEthnicity (string ethnicity);
        void SetLanguage (string language);
        /// <summary>
        /// SetIncome takes a number while SetHouseHoldIncome takes a level string, so these are two
        /// separate inputs, not overloads of one.
        /// </summary>
        void SetIncome (int income);
        void SetHouseHoldIncome (string incomeLevel);
        void SetInterests (string interests);
        void SetNationality(string nationality);
    }
}
