/*
 * Wraps each server job record as a JObject and derives display text and a stage colour from it.
 * loadData fills two shared static lists, the jobs and the raw vehicle array, and every lookup
 * method reads them, so loadData must run first. Vehicles refer to jobs through a jobRefNoList of
 * reference numbers, which findJobByRefNo resolves.
 */
using App.Portable.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace App.Portable.Models
{
    public class Job
    {
        /// <summary>
        /// Stage names and stage colours are parallel arrays indexed by the job's stage number, so
        /// a stage must lie in 0 to 6; stage 3 gives Picked Up shown in Blue.
        /// </summary>
        static readonly String[] jobStageNameList = new String[] { "New",
                "Allocated", "Accepted", "Picked Up", "In Transit", "Onboard for Delivery", "Proof of Delivery" };
        static readonly Color[] jobStageColorList = new Color[] { Color.Green , Color.Orange , Color.OrangeRed, Color.Blue, Color.DeepPink, Color.Brown, Color.Gray };

        public JObject data;

        private int stage;

        public static List<Job> jobList;
        public static JArray vehicleList;

        public Job(JObject value)
        {
            data = value;   
            // The stage is read once here; Tools.getInt yields 0, the New stage, when the field is
            // missing or not a number.
            stage = Tools.getInt(data, "stage");
        }

        public String Name
        {
            get 
            { 
                // For type D, jobRefNo 1234 and stage 2 this gives D 1234 Accepted.
                return Tools.getString(data, "type") + " " + Tools.getString(data, "jobRefNo") 
                    + " " + jobStageNameList[stage]; 
            }
            set 
            { 
            }
        }
        public String NameVehicle
        {
            get 
            { 
                // The fleet number is appended in brackets only when it is not blank, e.g. D 1234
                // (T7).
                String result = Tools.getString(data, "type") + " " + Tools.getString(data, "jobRefNo");
                String fleet = Tools.getString(data, "fleetNo");
                if (Tools.isEmpty(fleet) == false)
                {
                    result += " (" + fleet + ")";
                }
                return result;
            }
            set 
            { 
            }
        }
        public String Location
        {
            get 
            { 
                return Tools.getString(data, "businessName") + " " + Tools.getString(data, "address")
                       + " " + Tools.getString(data, "suburb") + " " + Tools.getString(data, "postcode");
            }
            set 
            { 
            }
        }
        public Color StageColor
        {
            get { return jobStageColorList[stage]; }
            set { }
        }
        public String StageText
        {
            get { return jobStageNameList[stage]; }
            set { }
        }


        //
        // helper method
        //
        public String getString(String name)
        {
            return Tools.getString(data, name);
        }

        //
        // job list from server
        //
        public static void loadData(JArray jobData, JArray vehicles)
        {
            vehicleList = vehicles;

            jobList = new List<Job>();
            for (int i = 0; i < jobData.Count; i++)
            {
                JObject element = (JObject)jobData[i];
                jobList.Add(new Job(element));
            }
        }
        public static Job findJobByName(String name)
        {
            foreach (Job job in jobList)
            {
                // Matches the composite Name text, including the stage name, not the reference
                // number alone.
                if (job.Name.Equals(name))
                {
                    return job;
                }
            }
            return null;
        }
        public static Job findJobByRefNo(String refNo)
        {
            foreach (Job job in jobList)
            {
                // Compares the raw jobRefNo field exactly, case included.
                if (((String)job.data["jobRefNo"]).Equals(refNo))
                {
                    return job;
                }
            }
            return null;
        }

        //
        // return first job of vehicle
        //
        public static Job getFirstJobInVehicle(String fleetNo)
        {
            for (int i=0; i<vehicleList.Count; i++)
            {
                JObject vehicle = (JObject)vehicleList[i];
                // Only the first vehicle with a matching fleet number counts, and only the first
                // reference in its jobRefNoList is resolved; null is returned when no vehicle
                // matches.
                if (Tools.getString (vehicle,"fleetNo").Equals(fleetNo))
                {
                    return findJobByRefNo((String)vehicle["jobRefNoList"][0]);
                }
            }
            return null;
        }

        /// <summary>
        /// Joins the vehicle's reference numbers with commas and no spaces, so A1 and B2 give A1,B2
        /// and an empty list gives an empty string.
        /// </summary>
        public static String getJobRefListInVehicle (JObject vehicle)
        {
            JArray refList = (JArray)vehicle["jobRefNoList"];
            int size = refList.Count;
            StringBuilder list = new StringBuilder();
            for (int i=0; i < size; i++)
            {
                if (i > 0)
                {
                    list.Append(",");
                }
                list.Append((String)refList[i]);
            }
            return list.ToString();
        }
    }
}
