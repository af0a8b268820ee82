/*
 * Tests the Provided data layer with no database server, in four areas: the entity model's
 * metadata and the SQL it generates, a year-scoped update of a sub service type against rows held
 * in an OfficeTables instance, the yes/no bit masks of question validation, and the parent chain
 * and time type names of service types. Connection values go through SetData, which is shared
 * state, so each test that needs them sets its own before building anything.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Linq;
using Mibemex.DataAccess.Provided;
using Mibemex.DataAccess.Provided.QuestionValidation;
using Mibemex.DataAccess.Provided.ServiceTypes;
using Mibemex.DataAccess.Provided.SubServiceTypes;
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
            // These settings must be in place before GetEntity builds the context; the test reads
            // only metadata and SQL text, so nothing is sent to a server.
            MibemexVariables.SetData("ProvidedPath", "localhost");
            MibemexVariables.SetData("ProvidedDatabase", "Provided");
            MibemexVariables.SetData("ProvidedUsername", "");
            MibemexVariables.SetData("ProvidedPassword", "");
            MibemexVariables.SetData("IsWindowsAuthentication", true);

            using (ProvidedServer.efProvided ef = new clsProvided().GetEntity(UseCustomPacketSize: true))
            {
                var workspace = ((IObjectContextAdapter)ef).ObjectContext.MetadataWorkspace;
                // The conceptual model of container efProvided must hold exactly 44 entity sets,
                // so adding or removing a set breaks this count.
                Assert.Equal(44, workspace.GetEntityContainer("efProvided", DataSpace.CSpace).EntitySets.Count);

                // ToString on the query yields its SQL without running it, and the navigation
                // through ExamTypes.ExamGuideline makes that SQL name ExamTypes too.
                string sql = ef.ExamElements.Where(e => e.ExamTypes.ExamGuideline.ExamGuidelineID == 1).ToString();
                Assert.Contains("[dbo].[ExamElements]", sql);
                Assert.Contains("[dbo].[ExamTypes]", sql);
                Assert.Contains("[dbo].[ConsultQuestions]", ef.ConsultQuestions.ToString());
            }
        }

        [Fact]
        public void UpdatingASubServiceTypeChangesTheRowOfItsOwnYear()
        {
            foreach (var key in new[] { "ProvidedPath", "ProvidedDatabase", "ProvidedUsername", "ProvidedPassword" })
                MibemexVariables.SetData(key, "localhost");
            MibemexVariables.SetData("IsWindowsAuthentication", true);
            var provided = new OfficeTables();
            // The two rows share ID 7 and TypeID 1 and differ only in MasterID and year range, so
            // the update has to pick its row by year and not by ID alone.
            foreach (int year in new[] { 2023, 2024 })
                provided.Insert("SubServiceTypes", new Dictionary<string, object> { ["MasterID"] = "M" + year, ["TypeID"] = 1, ["Type"] = "New patient", ["HelpText"] = "Old",
                    ["BeginDate"] = new DateTime(year, 1, 1), ["EndDate"] = new DateTime(year, 12, 31), ["ID"] = 7, ["HistoryScreenID"] = 0 });
            provided.Answer(() =>
            {
                new SubServiceTypes().UpdateSubService_Types(new clsSubServiceTypesData { ID = 7, TypeID = 1, Type = "New patient", HelpText = "Changed", BeginDate = new DateTime(2024, 1, 1), EndDate = new DateTime(2024, 12, 31) });
                // Rows come back in insertion order: the 2023 row keeps Old, and only the 2024
                // row, whose dates the update carried, becomes Changed.
                Assert.Equal(new object[] { "Old", "Changed" }, provided.Table("SubServiceTypes").Select(r => r["HelpText"]));
            });
        }

        [Fact]
        public void QuestionValidatorKeepsYesAndNoBitsApart()
        {
            QuestionTypeValidator validator = new QuestionTypeValidator(1);
            // Question n takes bit 1 << (n-1), so questions 1 and 3 give 1 + 4, and YesAND against
            // mask 5 passes only while both are yes.
            validator.SetAnswer(1, true);
            validator.SetAnswer(3, true);
            Assert.True(validator.CheckMask(5, ValidationMethod.YesAND));
            Assert.Equal(2, validator.YesCount);

            // Answering question 3 no moves bit 4 from the yes set to the no set (NoAnswers
            // becomes 4), so YesAND fails while YesANYMask still passes on question 1's bit.
            validator.SetAnswer(3, false);
            Assert.False(validator.CheckMask(5, ValidationMethod.YesAND));
            Assert.True(validator.CheckMask(5, ValidationMethod.YesANYMask));
            Assert.Equal(false, validator.GetAnswer(3));
            Assert.Equal(4u, validator.NoAnswers);
            Assert.Equal(1, validator.YesCount);
            Assert.Equal(1, validator.NoCount);
        }

        [Fact]
        public void ValidationRulePassesOrFailsByItsMasks()
        {
            clsQuestionValidationData rule = new clsQuestionValidationData
            {
                ComparisonType = ValidationMethod.ANDBothMask, ValidationMask = 3, NoValidationMask = 4,
                Success = "ok", Fail = "missing"
            };
            // ANDBothMask passes when the yes answers cover ValidationMask 3 and the no answers
            // cover NoValidationMask 4; every Check also sets ValidationString to Success or Fail.
            Assert.Equal(true, rule.Check(3, 4));
            Assert.Equal("ok", rule.ValidationString);
            Assert.Equal(false, rule.Check(3, 0));
            Assert.Equal("missing", rule.ValidationString);

            rule.ComparisonType = ValidationMethod.NoEquals;
            // NoEquals compares the no answers with the no mask: 4 passes, while 6 carries the
            // extra bit 2 and fails.
            Assert.Equal(true, rule.Check(0, 4));
            Assert.Equal(false, rule.Check(0, 6));
        }

        static clsServiceTypesData ServiceType(int id, int? parent, byte timeType = 0)
        {
            // Builds the entity type and casts it to the data class, so the conversion between the
            // two is exercised as well.
            return (clsServiceTypesData)new ProvidedServer.ServiceTypes
            {
                ServiceTypeID = id, ParentId = parent, TimeTypeID = timeType,
                BeginDate = new DateTime(2020, 1, 1), EndDate = new DateTime(2030, 12, 31)
            };
        }

        [Fact]
        public void ServiceTypeParentChainAndTimeTypes()
        {
            clsServiceTypesData office = ServiceType(1000, null);
            clsServiceTypesData newPatient = ServiceType(1300, 1000);
            clsServiceTypesData level = ServiceType(1310, 1300, 2);
            // Parent links are set by hand; isChildOf must find the grandparent as well as the
            // direct parent, and a root with no parent matches nothing.
            newPatient.Parent = office;
            level.Parent = newPatient;

            Assert.True(level.isChildOf(1000));
            Assert.True(level.isChildOf(1300));
            Assert.False(level.isChildOf(2000));
            Assert.False(office.isChildOf(1300));
            Assert.Equal("Unit/Floor", level.TimeTypeName);
            Assert.Equal("Total", clsServiceTypesData.GetTimeType(7));

            // A type under parent 4100 must count as a documentation problem, and one under 1300
            // must not.
            clsServiceTypesData documentation = ServiceType(4101, 4100);
            Assert.True(documentation.IsProblemWithDocumentation);
            Assert.False(level.IsProblemWithDocumentation);
        }
    }
}
