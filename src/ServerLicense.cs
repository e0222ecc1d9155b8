/*
 * Holds a license key and the type it was issued for, and returns the key through the License
 * contract; Dispose releases nothing.
 */
namespace epicFlash
{
	using global::System;
	using global::System.Web;
	using global::System.ComponentModel;

	public class ServerLicense : System.ComponentModel.License
	{
		Type _type;
		string _key;   
		public ServerLicense (Type type, string key)
		{
			this._type = type;
			this._key = key;
		}   	
		public override string LicenseKey
		{      	
			get 
			{         
				return this._key;      
			}   
		}   
		/// <summary>
		/// Returns the type given to the constructor.
		/// </summary>
		public Type LicensedType
		{      	
			get
			{         
				return this._type;     	
			}   
		}   
		public override void Dispose()
		{
		}
	}
}
