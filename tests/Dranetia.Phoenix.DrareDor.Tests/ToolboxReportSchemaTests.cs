using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.DrareDor.Models;
using Xunit;

namespace Dranetia.Phoenix.DrareDor.Tests
{
    // 004's local report: the toolbox's device report schema, read through the client, offers its
    // fields, and the report generated from it has those columns.
    public partial class GrpcClientServiceTests
    {
        [Fact]
        public async Task ALocalReportFromTheDeviceSchemaHasTheSchemasColumns()
        {
            _login.AuthToken = await _client.Login("admin", "secret");
            var schema = (await _client.GetReportSchemas()).Single(s => s.Title == "Device");
            Assert.Contains(schema.Fields, f => f.Name == "DeviceVendor");

            var file = await _client.GenerateReport(new ReportTemplateModel { ReportSchema = schema }, "Devices");
            var report = await _client.GetFile(file.FileId);
            report.Position = 0;
            using (var reader = new StreamReader(report))
            {
                Assert.Equal(string.Join(",", schema.Fields.Select(f => f.Name)), reader.ReadLine());
            }
        }
    }
}
