/*
 * JSON shapes for a user response: data holds the user's id, type and attributes, and included
 * carries PacksData records.
 */
namespace API
{
	using System;

	[Serializable]
	public class UserInfo
	{
		public UserJsonData data;
	}

	[Serializable]
	public class UserJsonData
	{
		public string id;
		public string type;
		public UserAttributes attributes;
		public PacksData[] included;
	}

	[Serializable]
	public class UserAttributes
	{
		/// <summary>
		/// Field names must match the response keys exactly, because JsonUtility maps by name and
		/// leaves absent keys at their defaults. Timestamps stay as raw strings.
		/// </summary>
		public string encrypted_password;
		public string reset_password_token;
		public string reset_password_sent_at;
		public string remember_created_at;
		public int sign_in_count;
		public string current_sign_in_at;
		public string last_sign_in_at;
		public string current_sign_in_ip;
		public string last_sign_in_ip;
		public string created_at;
		public string updated_at;
		public string auth_token;
		public string profile_picture_file_name;
		public string profile_picture_content_type;
		public string profile_picture_file_size;
		public string profile_picture_updated_at;
		public string name;
		public string state;
		public string last_synced_at;
		public string login;
		public string email;
	}
}
