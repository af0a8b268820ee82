/*
 * Pairs a points record with a rectangle in one small value type.
 */
using System.Drawing;
using Mibemex.DataAccess.Office.Points;

namespace Mibemex.DataAccess.Office.Documents
{
    public struct clsNotesData
	{
		public clsPointsData point;
		public Rectangle rectangle;
	}
}
