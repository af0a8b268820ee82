using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Linq;
using Mibemex.DataAccess.Provided;
using Xunit;

namespace Mibemex.Tests
{
    public class ProvidedTests
    {
        // The Provided database lives on SQL Server; the shipped model must load and translate
        // queries without a server.
        [Fact]
        public void ProvidedModelLoadsAndTranslatesQueries()
        {
            MibemexVariables.SetData("ProvidedPath", "localhost");
            MibemexVariables.SetData("ProvidedDatabase", "Provided");
            MibemexVariables.SetData("ProvidedUsername", "");
            MibemexVariables.SetData("ProvidedPassword", "");
            MibemexVariables.SetData("IsWindowsAuthentication", true);

            using (ProvidedServer.efProvided ef = new clsProvided().GetEntity())
            {
                var workspace = ((IObjectContextAdapter)ef).ObjectContext.MetadataWorkspace;
                Assert.Equal(44, workspace.GetEntityContainer("efProvided", DataSpace.CSpace).EntitySets.Count);

                string sql = ef.ExamElements.Where(e => e.ExamTypes.ExamGuideline.ExamGuidelineID == 1).ToString();
                Assert.Contains("[dbo].[ExamElements]", sql);
                Assert.Contains("[dbo].[ExamTypes]", sql);
                Assert.Contains("[dbo].[ConsultQuestions]", ef.ConsultQuestions.ToString());
            }
        }
    }
}
