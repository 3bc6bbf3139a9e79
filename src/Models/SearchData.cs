/*
 * Keeps a per-user history of searches (customer, start date, state, postcode and suburb) and
 * stores it in device Preferences as a JSON array. Two static lists run in parallel: dataList
 * holds the SearchData wrappers and jsDataList holds their JObjects, so index i in one always
 * matches index i in the other. Call init first, because it sets the storage key and creates both
 * lists. addNewSearchData and removeById change both lists in step and then rewrite the whole
 * array through saveDataList.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;
using Xamarin.Essentials;
using App.Portable.Utils;

namespace App.Portable.Models
{
    public class SearchData
    {
        private int id;
        /// <summary>
        /// Shared counter for ids; init resets it, so ids restart at 1 on each load and are never
        /// written to storage.
        /// </summary>
        private static int lastId=0;
        /// <summary>
        /// The setter ignores assignments; the id only comes from the constructors.
        /// </summary>
        public string Id { get => Convert.ToString(id); set { }}
        /// <summary>
        /// For example, customerName "X" with dateStart "D" gives "X start D".
        /// </summary>
        public string Line1 { get => getString("customerName")+" start "+getString("dateStart"); set { } }
        /// <summary>
        /// Parts are joined with one space between them; an empty state, postcode or suburb is
        /// left out.
        /// </summary>
        public string Line2 { get{
                StringBuilder builder = new StringBuilder();
                string s;
                s = getString("state");
                if (!Tools.isEmpty(s)) {
                    builder.Append("State ").Append(s);
                }
                s = getString("postcode");
                if (!Tools.isEmpty(s)) {
                    // With an empty state and postcode "P", no space is added before the text, so
                    // the result is "Postcode P".
                    builder.Append(builder.Length > 0 ? " " : "").Append("Postcode ").Append(s);
                }
                s = getString("suburb");
                if (!Tools.isEmpty(s)) {
                    builder.Append(builder.Length > 0 ? " " : "").Append("Suburb ").Append(s);
                }
                return builder.ToString();
            }
            set { }}

        /// <summary>
        /// The same JObject instance is held in jsDataList, which keeps the two lists aligned.
        /// </summary>
        private JObject data;
        private static JArray jsDataList;

        private const string SearchHistoryDataKeyPrefix = "SearchHistoryDataKey_";
        /// <summary>
        /// Built by init from the current session's userId, so each user gets a separate history.
        /// </summary>
        private static string SearchHistoryDataKey;

        public static List<SearchData> dataList = new List<SearchData>();

        private SearchData(JObject search)
        {
            data = search;
            lastId++;
            id = lastId;
        }

        private SearchData(string customerCode, string customerName, DateTime? start, string state, string postcode, string suburb)
        {
            data = new JObject();
            data.Add("customerCode",customerCode);
            data.Add("customerName", customerName);
            data.Add("dateStart", Tools.dateToString(start));
            data.Add("state", state);
            data.Add("postcode", postcode);
            data.Add("suburb", suburb);
            lastId++;
            id = lastId;
        }

        public string getString(string key) {
            return Tools.getString(data, key);
        }

        /// <summary>
        /// customerName is not compared, so two searches that differ only in name count as
        /// duplicates.
        /// </summary>
        private bool hasSameValue(SearchData other) {
            if(!Tools.hasSameValue(getString("customerCode"), other.getString("customerCode"))) {
                return false;
            }
            if(!Tools.hasSameValue(getString("dateStart"), other.getString("dateStart"))) {
                return false;
            }
            if(!Tools.hasSameValue(getString("state"), other.getString("state"))) {
                return false;
            }
            if(!Tools.hasSameValue(getString("postcode"), other.getString("postcode"))) {
                return false;
            }
            if(!Tools.hasSameValue(getString("suburb"), other.getString("suburb"))) {
                return false;
            }
            return true;
        }

        public static void init()
        {
            SearchHistoryDataKey = SearchHistoryDataKeyPrefix+Utils.Session.userId;
            lastId = 0;
            dataList = new List<SearchData>();
            jsDataList = new JArray();
            // With no saved entry for this user, the history is left empty.
            if (!Preferences.ContainsKey(SearchHistoryDataKey))
            {
                return;
            }

            String strData = Preferences.Get(SearchHistoryDataKey,"");
            // If the stored text can't be parsed as an array, both lists stay empty.
            try {
                jsDataList = JArray.Parse(strData);
                int numSearches = jsDataList.Count;
                for (int i = 0; i < numSearches; i++)
                {
                    JObject data = (JObject)jsDataList[i];
                    dataList.Add(new SearchData(data));
                }
            }
            catch (Exception)
            {
            }
        }

        public static SearchData addNewSearchData(string customerCode, string customerName, DateTime? start, string state, string postcode, string suburb)
        {
            SearchData newData = new SearchData(customerCode, customerName, start, state, postcode, suburb);
            // The newest search goes to the front of both lists.
            dataList.Insert(0, newData);
            jsDataList.Insert(0, newData.data);
            // The loop walks backwards and stops before index 0, which skips the new entry.
            // Removing from the end does not shift indexes that are still to be checked. For
            // example, [new, A, copy of new] loses index 2.
            for(int i= dataList.Count-1; i>0; i--)
            {
                if (dataList[i].hasSameValue(newData)){
                    dataList.RemoveAt(i);
                    jsDataList.RemoveAt(i);
                }
            }
            saveDataList();
            return newData;
        }

        public static bool removeById(String id)
        {
            // Convert.ToInt32 throws on non-numeric text and gives 0 for null. Since ids start at
            // 1, a null id never matches and the method returns false.
            int tmpId = Convert.ToInt32(id);
            int numSearches = dataList.Count;
            for (int i = 0; i < numSearches; i++)
            {
                if (dataList[i].id == tmpId)
                {
                    // It returns straight after removing, so the loop never runs past the list
                    // that has just shrunk.
                    dataList.RemoveAt(i);
                    jsDataList.RemoveAt(i);
                    saveDataList();
                    return true;
                }
            }
            return false;
        }

        private static void saveDataList()
        {
            String strData = jsDataList.ToString();
            Preferences.Set(SearchHistoryDataKey, strData);
        }
    }
}
