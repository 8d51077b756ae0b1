/*
 * Groups string constants: eleven product identifiers, one property name and two key names.
 */
namespace ZalroTor.AmemberProduct
{

    public static class Constants
    {

		/// <summary>
		/// The identifiers are strings, so they match only as exact text: "373" does not equal
		/// "0373" or the number 373.
		/// </summary>
		public const string ZALROTOR_COMMERCIAL_ID 		= "373";
		public const string ZALROTOR_PERSONAL_ID 		= "374";
		public const string ZALROTOR_COMMERCIAL_T_ID 	= "376";
		public const string ZALROTOR_PERSONAL_T_ID 		= "377";
		public const string ZALROTOR_CLUB 				= "379";
		public const string ZALROTOR_CLUB_Y 			= "380";
		public const string ZALROTOR_CLUB_T 			= "381";
		public const string ZALROTOR_CLUB_Y_T 			= "382";
		public const string ZALROTOR_BUNDLE_1 			= "383";
		public const string ZALROTOR_BUNDLE_2 			= "384";
		public const string ZALROTOR_AGENCY				= "385";

        public const string AGENCY_PRODUCT_PROPERTY_NAME = "AgencyProductTime";

        public const string AMEMBER_AUTH_LOGIN_KEY = "UserAmemberAuthLogin";
        public const string AMEMBER_AUTH_PASS_KEY = "UserAmemberAuthPass";
    }
}
