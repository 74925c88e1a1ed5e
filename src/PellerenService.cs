using System;
using System.Text;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using BrivaTra.Core;

namespace BrivaTra
{
	/// <summary>
	/// Every lookup is a POST with basic network credentials, and each XML reply is deserialized
	/// into a typed list.
	/// </summary>
	public class PellerenService
	{
		#region Protected Variables
		//
		// Protected storage variables
		//

		protected string		m_apiUsername;
		protected string		m_apiPassword;
		protected string		m_apiUrl;
		#endregion

		#region Constructor/Destructor
		//
		// Constructor for the pellerenService
		//
		public PellerenService( string apiUsername_, string apiPassword_, string apiUrl_ ) : this( apiUsername_, apiPassword_, apiUrl_, null )
		{
		}
		/// <summary>
		/// A null version omits the version field, so the service picks its default.
		/// </summary>
		protected string		m_version = null;
		public PellerenService( string apiUsername_, string apiPassword_, string apiUrl_, string version_ )
		{
			// Set down some variables
			m_apiUsername				= apiUsername_;
			m_apiPassword				= apiPassword_;
			m_apiUrl					= apiUrl_;
			m_version = version_;
		}
		#endregion

		#region Public Interface
        public Exchanges GetExchangeByPhone(string phoneNumber_)
        {
            // Form the URL
			string requestUrl = m_apiUrl + "/availability/phone/" + phoneNumber_;

            // Send it and get back the lists
            return Extract<Exchanges>(requestUrl);
        }

        /// <summary>
        /// Several numbers travel in one request, joined by commas, for example "a,b" for two
        /// numbers.
        /// </summary>
        public Exchanges GetExchangeByPhone(string[] phoneNumbers_)
        {
            // Join the numbers together with commas
            string joined = String.Join(",", phoneNumbers_);

            // Form the URL
            string requestUrl = m_apiUrl + "/availability/phone/" + joined;

            // Send it and get back the lists
			return Extract<Exchanges>(requestUrl);
		}

		public Exchanges GetExchangeByCode(string exchangeCode_)
		{
			// Form the URL
			string requestUrl = m_apiUrl + "/availability/exchange/" + exchangeCode_;

			// Send it and get back the lists
			return Extract<Exchanges>(requestUrl);
		}

        public Exchanges GetExchangeByCode(string[] exchangeCodes_)
        {
            // Join the codes together with commas
			string joined = String.Join(",", exchangeCodes_);

			// Form the URL
			string requestUrl = m_apiUrl + "/availability/exchange/" + joined;

			// Send it and get back the lists
			return Extract<Exchanges>(requestUrl);
		}

        /// <summary>
        /// The order is fixed as north-east longitude, north-east latitude, south-west longitude,
        /// south-west latitude.
        /// </summary>
        public Exchanges GetExchangeByCoordinates(string neLng, string neLat, string swLng, string swLat)
        {
            // Join the coordinates together with commas
            string joined = String.Join(",", new string[] { neLng,neLat,swLng,swLat });

            // Form the URL
            string requestUrl = m_apiUrl + "/search/geo-range/" + joined;

            // Send it and get back the lists
            return Extract<Exchanges>(requestUrl);
        }

        /// <summary>
        /// TTarget needs a public parameterless constructor for XmlSerializer, and new() also gives
        /// the fallback result.
        /// </summary>
        protected TTarget Extract<TTarget>(string requestUrl_) where TTarget : class,new()
        {
            // Create the string
            string postData = GetPostData();

            // Create a byte array of this data
            byte[] data = Encoding.UTF8.GetBytes(postData);

            // Create the request with all the right stuff!
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create( requestUrl_ );
			// The credentials are sent only when the server challenges for them.
			webRequest.Credentials = new NetworkCredential(m_apiUsername, m_apiPassword);
			webRequest.Method = "POST";
			webRequest.ContentType = "application/x-www-form-urlencoded";
			// ContentLength must equal the byte count written below, or the request fails.
			webRequest.ContentLength = data.Length;

            TTarget result = new TTarget();
            try
            {
                // Get the XML serializer for this type
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(TTarget));

                // Get the request stream and prepare it
                using (Stream stream = webRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                    // The request stream must be closed before GetResponse, or the body may not be
                    // sent.
                    stream.Close();
                }

                // Issue and process the request to the API
                using (HttpWebResponse response = webRequest.GetResponse() as HttpWebResponse)
                {
                    // The whole body is read into a string before it is deserialized.
                    StreamReader streamReader = new StreamReader(response.GetResponseStream());
                    string completeResponse = streamReader.ReadToEnd();
                    using (StringReader stringReader = new StringReader(completeResponse))
                    {
                        // Deserialize it into the target
                        result = (TTarget)xmlSerializer.Deserialize(stringReader);
                    }
                }
            }
            catch (WebException e)
            {
                // Rethrow this exception
                throw e;
            }
            
            return result;
        }

		protected string GetPostData()
		{
			// XML output is always requested, because the reply is parsed only as XML.
			string rst = "output_format=xml";
			if (m_version != null)
			{
				// The version is not URL-encoded, so it should hold only form-safe characters.
				rst += string.Format("&version={0}", m_version);
			}
			return rst;
		}
		#endregion
	}
}
