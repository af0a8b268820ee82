using System;
using System.Collections;
using System.Collections.Generic;
using Mibemex.Business.Administration;
using Mibemex.Business.Calculator;
using Mibemex.DataAccess.Provided.Addons;
using Mibemex.DataAccess.Provided.CPTCodes;
using Xunit;

namespace Mibemex.Tests
{
    public class BusinessTests
    {
        static readonly DateTime Begin = new DateTime(2000, 1, 1), End = new DateTime(2099, 12, 31);

        static clsCPTCodeData Code(string code, int serviceTypeID, byte varianceValue) => new clsCPTCodeData
        {
            Code = code, ServiceTypeID = serviceTypeID, Established = true, VarianceValue = varianceValue, BeginDate = Begin, EndDate = End
        };

        // The reference lists the variance reads, as the program caches them (static, first set wins).
        static VarianceCalculator Variance()
        {
            var codes = new List<clsCPTCodeData> { Code("99214", 1, 4), Code("99215", 1, 5), Code("99233", 2, 3) };
            var addons = new List<clsAddonData>
            {
                new clsAddonData { Code = "99354", GroupID = "1", VarianceValue = 1, AddonFor = new[] { "99215" }, BeginDate = Begin, EndDate = End }
            };
            return new VarianceCalculator(codes, addons) { VisitDate = new DateTime(2020, 6, 1) };
        }

        [Fact]
        public void VarianceComparesProviderAndReviewerCodes()
        {
            VarianceCalculator variance = Variance();

            variance.CalculateVariance("99215", "99215");
            Assert.Equal("0", variance.Variance);

            variance.CalculateVariance("99215", "99214");
            Assert.Equal("1", variance.Variance);
            variance.CalculateVariance("99214", "99215");
            Assert.Equal("-1", variance.Variance);

            // Another service type, or an add-on on one side only, cannot be compared.
            variance.CalculateVariance("99215", "99233");
            Assert.Equal("WC", variance.Variance);
            variance.CalculateVariance("99215/99354x2", "99215");
            Assert.Equal("WC", variance.Variance);
            variance.CalculateVariance("99215/99354x2", "99215/99354");
            Assert.Equal("1", variance.Variance);
        }

        [Fact]
        public void LoadingBarClosesWhenTheLastKeyIsDone()
        {
            var totals = new Hashtable { { "a", 1 }, { "b", 1 }, { "c", 1 } };
            using (var bar = new loadingBar(100))
            {
                bar.Show();
                bar.update("a", totals);
                bar.update("b", totals);
                Assert.True(bar.Visible);
                bar.update("c", totals);
                Assert.True(bar.IsDisposed || !bar.Visible);
            }
        }
    }
}
