/*
 * Static helpers shared across the app: blocking HTTP calls that return a stream or text,
 * byte-by-byte stream copying, null-tolerant string checks, Base64 conversion, reflection lookups
 * through ClassPathLoader, a great-circle distance, and lenient readers that turn JSON fields into
 * numbers or text, with defaults instead of exceptions.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;


namespace App.Portable.Utils
{
	public class Tools
	{
		public static string LINE_SEP = Environment.NewLine;

		/// <summary>
		/// Block size for copyInputStreamToByteArray.
		/// </summary>
		const Int32 buffer_size = 1000;

		const String fulltimeformat = "hhHHmmss";

		const String doubleformat = "#,###.00";

		const String dateFormat = "yyyy-MM-dd";

		/// <summary>
		/// Throws the request's own error when it fails.
		/// </summary>
		public static String makeWebRequest(String urlstr, String request, Boolean zipformat, params string[] headerList)
		{
			Stream pipe = doMakeWebRequestAsStream(urlstr, request, zipformat, headerList);
			try
			{
				return copyInputStreamToString(pipe);
			}
			finally
			{
				// The stream is closed here once read; callers of makeWebRequestAsStream must
				// close it themselves.
				pipe.Close();
			}
		}
		public static Stream makeWebRequestAsStream(String urlstr, String request, Boolean zipformat, params string[] headerList)
		{
			return doMakeWebRequestAsStream(urlstr, request, zipformat, headerList);
		}
		static Stream doMakeWebRequestAsStream(String urlstr, String request, Boolean zipformat, params string[] headerList)
		{
			HttpWebRequest httprequest = (HttpWebRequest)WebRequest.Create(urlstr);
			httprequest.ContentType = "application/json";
			// headerList is read as name, value pairs, so A,1,B,2 adds headers A and B; an odd
			// last entry is ignored, because 5 entries give 2 pairs.
			int pairLength = headerList.Length / 2;
			for (int i = 0; i < pairLength; i++)
			{
				httprequest.Headers.Add(headerList[2 * i + 0], headerList[2 * i + 1]);
			}
			// apply post?
			int textlen = request.Length;
			httprequest.ContentLength = textlen;
			// An empty request body selects GET; any text is sent as a POST.
			if (textlen == 0)
			{
				httprequest.Method = "Get";
			}
			else
			{
				httprequest.Method = "Post";
				// write request
				byte[] data = Encoding.UTF8.GetBytes(request);
				// The length is reset to the UTF-8 byte count, which exceeds the character count
				// for non-ASCII text.
				httprequest.ContentLength = data.Length;
				Stream postdata = httprequest.GetRequestStream();
				postdata.Write(data, 0, data.Length);
				postdata.Close();
			}
			// Response errors are printed and thrown on to the caller.
			try
			{
				var httpresponse = (HttpWebResponse)httprequest.GetResponse();
				Stream pipe = httpresponse.GetResponseStream();
				if (zipformat)
				{
					// zipformat wraps the response in a gzip decompressor, so callers read plain
					// bytes.
					pipe = new GZipStream(pipe, CompressionMode.Decompress);
				}
				return pipe;
			}
			catch (Exception e)
			{
				outl(getErrorInfo(e));
				throw;
			}
		}
		public static int copyInputStreamToOutputStream(Stream fis, Stream fos)
		{
			int c;
			int total = 0;
			// Copies one byte at a time until ReadByte returns -1, and returns the count copied.
			while ((c = fis.ReadByte()) >= 0)
			{
				fos.WriteByte((byte)c);
				total++;
			}
			return total;
		}
		public static byte[] copyInputStreamToByteArray(Stream fis)
		{
			int wbytes = 0;
			int total = 0;
			byte[] block = null;
			ArrayList list = new ArrayList();
			int c;
			while ((c = fis.ReadByte()) >= 0)
			{
				if (block == null)
				{
					block = new byte[buffer_size];
				}
				block[wbytes] = (byte)c;
				wbytes++;
				total++;
				// Full blocks are parked in the list and a new one starts on the next byte; 2500
				// bytes give two full blocks and 500 bytes left in block.
				if (wbytes >= buffer_size)
				{
					list.Add(block);
					block = null;
					wbytes = 0;
				}
			}
			byte[] bytelist = new byte[total];
			int size = list.Count;
			int start = 0;
			for (int i = 0; i < size; i++)
			{
				byte[] data = (byte[])list[i];
				for (int j = 0; j < buffer_size; j++)
				{
					bytelist[start + j] = data[j];
				}
				start += buffer_size;
			}
			// When the total is an exact multiple of the block size, wbytes is 0 and block is
			// null, so this loop is skipped; an empty stream gives an empty array.
			for (int i = 0; i < wbytes; i++)
			{
				bytelist[start + i] = block[i];
			}
			return bytelist;
		}
		/// <summary>
		/// Reads the stream to its end as UTF-8 text.
		/// </summary>
		public static String copyInputStreamToString(Stream stream)
		{
			return Encoding.UTF8.GetString(copyInputStreamToByteArray(stream));
		}
		public static Boolean hasSameValue(String s1, String s2)
		{
			// Null and whitespace-only strings all count as equal; other strings must match
			// exactly with no trimming, so a and " a" differ.
			Boolean empty1 = isEmpty(s1);
			Boolean empty2 = isEmpty(s2);
			if (empty1 && empty2)
			{
				return true;
			}
			if (empty1 && (empty2 == false))
			{
				return false;
			}
			if (empty2 && (empty1 == false))
			{
				return false;
			}
			return s1.Equals(s2);
		}
		public static String byte2Base64String(byte[] list, int start, int length)
		{
			if (length < 0)
			{
				// A negative length means up to the end: 10 bytes from start 4 gives 6.
				length = list.Length - start;
			}
			return Convert.ToBase64String(list, start, length, Base64FormattingOptions.None);
		}
		public static byte[] base64StringToByte(String str)
		{
			return Convert.FromBase64String(str);
		}
		public static Type loadClass(String fullclassname)
		{
			return ClassPathLoader.loadClass(fullclassname);
		}
		public static Object createClassInstance(Type classdef)
		{
			// Needs a public parameterless constructor; GetConstructor returns null without one,
			// and the Invoke call then fails.
			ConstructorInfo constructor = classdef.GetConstructor(Type.EmptyTypes);
			return constructor.Invoke(null);

		}
		public static Object callStaticMethod(String fullclassname, String methodname, Object[] pmts)
		{
			Type classdef = loadClass(fullclassname);
			MethodInfo[] list = classdef.GetMethods();
			foreach (MethodInfo m in list)
			{
				// Takes the first public static method with this name in GetMethods order, so
				// overloads aren't told apart by their parameters; null is returned when none
				// matches or when the method returns void.
				if (m.Name.Equals(methodname) && m.IsStatic)
				{
					return m.Invoke(null, pmts);
				}
			}
			return null;
		}
		public static Boolean isEmpty(String str)
		{
			if (str == null)
			{
				return true;
			}
			return str.Trim().Length == 0;
		}
		public static String toDefault(String str, String defaultvalue)
		{
			if (isEmpty(str))
			{
				return defaultvalue;
			}
			return str;
		}
		public static String trim(String str)
		{
			if (str == null)
			{
				return str;
			}
			return str.Trim();
		}
		public static int countArray(String[] list)
		{
			if (list == null)
			{
				return 0;
			}
			return list.Length;
		}
		public static String getErrorInfo(Object e)
		{
			if (e == null)
			{
				return "null";
			}
			if (e is Exception)
			{
				// The result reads Exception[full type name], then the message, [source], a dash
				// and the stack trace.
				String str = "Exception[" + e.GetType().FullName + "]";
				Exception e1 = (Exception)e;
				str += e1.Message + "[" + e1.Source + "]-" + e1.StackTrace;
				return str;
			}
			return e.ToString();
		}
		public static void outs(String msg)
		{
			Console.Out.Write(msg);
		}
		public static void outl(String msg)
		{
			Console.Out.WriteLine(msg);
		}

		public static double calculateGeoDistance(
			  double longitude
			, double latitude
			, double otherLongitude
			, double otherLatitude)
		{
			double radLatitude = latitude * (Math.PI / 180.0);
			double radLongitude = longitude * (Math.PI / 180.0);
			double radOtherLatitude = otherLatitude * (Math.PI / 180.0);
			double radLongitudeDelta = otherLongitude * (Math.PI / 180.0) - radLongitude;
			// Haversine formula on a sphere: degrees are turned to radians, and the central angle
			// is scaled by 6376500, so the distance is in that radius's unit; the parameters take
			// longitude before latitude.
			double haversine = Math.Pow(Math.Sin((radOtherLatitude - radLatitude) / 2.0), 2.0) + Math.Cos(radLatitude) * Math.Cos(radOtherLatitude) * Math.Pow(Math.Sin(radLongitudeDelta / 2.0), 2.0);
			return 6376500.0 * (2.0 * Math.Atan2(Math.Sqrt(haversine), Math.Sqrt(1.0 - haversine)));
		}

		// json
		public static int countArray(JArray list)
		{
			if (list == null)
			{
				return 0;
			}
			return list.Count;
		}
		public static int getInt(JObject data, String name)
        {
			// The JObject indexer gives null for a missing key, and Convert.ToInt32 maps null to
			// 0; values that can't convert also give 0.
			Object value = data[name];
			try
            {
				return Convert.ToInt32(value);
            }
			catch (Exception)
            {
				return 0;
            }
		}
        public static double getDouble(JObject data, String name)
        {
            Object value = data[name];
            try
            {
                return Convert.ToDouble(value);
            }
            catch (Exception)
            {
                return 0;
            }
        }
        public static String getString(JObject data, String name)
        {
            Object value = data[name];
            try
            {
                // A missing key yields an empty string rather than null.
                return Convert.ToString(value);
            }
            catch (Exception)
            {
				return "";
            }
        }

        public static String dateToString(DateTime? date)
        {
			if (date.HasValue == false)
            {
				return "";
            }
			return date.Value.ToString(dateFormat);
        }
    }

}
