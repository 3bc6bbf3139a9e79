/*
 * Checks how Job.loadData names jobs and finds a vehicle's first job.
 */
using App.Portable.Models;
using Newtonsoft.Json.Linq;
using Xunit;

namespace App.Portable.Tests
{
    public class JobTests
    {
        [Fact]
        public void loadDataGivesNameStageAndFirstJobOfVehicle()
        {
            Job.loadData(JArray.Parse("[{type:'DEL',jobRefNo:'A1',stage:3,fleetNo:'V1'},{type:'PU',jobRefNo:'B2'}]"),
                JArray.Parse("[{fleetNo:'V1',jobRefNoList:['B2','A1']}]"));

            Assert.Equal("DEL A1 Picked Up", Job.jobList[0].Name);
            Assert.Equal("DEL A1 (V1)", Job.jobList[0].NameVehicle);
            Assert.Equal("New", Job.jobList[1].StageText);
            // B2 comes first in V1's jobRefNoList, so it is found even though its own data names
            // no fleetNo.
            Assert.Same(Job.jobList[1], Job.getFirstJobInVehicle("V1"));
            Assert.Null(Job.getFirstJobInVehicle("V9"));
        }
    }
}
