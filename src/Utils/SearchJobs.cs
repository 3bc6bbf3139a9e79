/*
 * Runs a job search as a LongTask. The constructor opens the busy popup and starts the task at
 * once. runTask sends the search to the service API on a worker thread and loads the results into
 * Job's shared lists, and reportProgess reacts to each report on the thread that created the task.
 */
using App.Portable.Models;
using App.Portable.Views;
using Newtonsoft.Json.Linq;
using System;
using Xamarin.Forms;

namespace App.Portable.Utils
{
    //
    // call server to search orders to fulfill the search conditions
    //
    public class SearchJobs : LongTaskMethod
	{
		private ContentPage page;
		LongTask task;
		private SearchData data;
		public SearchJobs(ContentPage host, SearchData search)
		{
			page = host;
			data = search;
			PopupBox.openPopup("start search active jobs ...", false, host);

			task = new LongTask(this);
			task.startTask();
		}
		public void reportProgess(LongTaskProgress p)
		{
			if (LongTask.CMD_SHOW_MESSAGE.Equals(p.command))
			{
				PopupBox.showMessage(p.valueList.ToString(), false);
			}
			else if (LongTask.CMD_TASK_SUCCEED.Equals(p.command))
			{
				// An empty result keeps the user on this page with a dismissible No jobs message.
				if (Job.jobList.Count == 0)
				{
					PopupBox.showMessage("No jobs", true);
				}
				else
				{
					PopupBox.closePopup();

					// Both views are refreshed from Job.jobList before navigating, so they show
					// the new results.
					JobListPage.getMe(false).showJobList();
                    JobMapPage.getMe(false).showJobList();

					JobListPage.gotoJobsPage(page);
				}
			}
			else if (LongTask.CMD_TASK_FAILED.Equals(p.command))
            {
				PopupBox.showMessage(p.valueList.ToString(), true);
			}
		}
		public void runTask(LongTask task)
		{
			// request api 
			//
			JObject request = new JObject();
			request.Add("reqClass", "Task");
			request.Add("reqMethod", "search");
			request.Add("customerCode", data.getString("customerCode"));
			request.Add("dateStart", data.getString("dateStart"));
			request.Add("state", data.getString("state"));
			request.Add("postcode", data.getString("postcode"));
			request.Add("suburb", data.getString("suburb"));
			Object response = Session.makeApiRequest(Session.apiService, request);
			// makeApiRequest returns error text as a String, which is passed on as the failure
			// message.
			if (response is String)
			{
				task.report(LongTask.CMD_TASK_FAILED, response);
				return;
			}

			// decode response
			//
			JObject res = (JObject)response;
			JArray jobArray = (JArray)res["jobList"];
			JArray vehicleArray = (JArray)res["vehicleList"];
			Job.loadData(jobArray, vehicleArray);

			task.report(LongTask.CMD_TASK_SUCCEED, "OK");
		}
		public Boolean isBusy()
		{
			return false;
		}
	}
}
