/*
 * Holds a shared customer list built from a server JSON array of objects with code and name
 * fields; loadData replaces the list on each call, and callers read CustomerList after it.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace App.Portable.Models
{
    public class Customer
    {
		public static List<Customer> CustomerList;

		public Customer(String code, String name)
        {
			Code = code;
			Name = name;
        }
		public string Code
		{
			get;
			set;
		}
		public string Name
        {
			get;
			set;
        }
		
		public static void loadData(JArray data)
        {
			// The list is reset first, so a null array leaves an empty list rather than the
			// previous one.
			CustomerList = new List<Customer>();

			if (data == null)
            {
				return;
            }
			int size = data.Count;
            for (int i=0; i<size; i++)
            {
				JObject element = (JObject)data[i];
				String code = (String)element["code"];
				String name = (String)element["name"];
				CustomerList.Add(new Customer(code, name));
			}
		}
    }
}
