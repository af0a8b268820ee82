/*
 * Contract for a procedure entry control: fee, RVU, units, modifiers and diagnosis codes, the
 * backing clsVisitProceduresData, and events raised when its agreement check or its fee changes.
 */
using System;
using Mibemex.DataAccess.Office.VisitProcedures;

namespace Mibemex.UIControls
{
    public delegate void Change(object sender, fieldType e);

    /// <summary>
    /// Pairs the old and new fee, RVU and units so a handler can apply the difference. The two
    /// flags describe the sender.
    /// </summary>
    public struct FeeChangeEventArgs
    {
        public double OldFee, NewFee, OldRVU, NewRVU;
        public bool isProvider, isEM;
        public int OldUnits, NewUnits;
    }

    public delegate void CheckStateChange(object sender, EventArgs eventargs);
    public delegate void FeeChange(iEndDxProc sender, FeeChangeEventArgs eventargs);

    public interface iEndDxProc
    {
        //Events
        event CheckStateChange ProcAgree_Click;
        event FeeChange OnFeeChange;

        //Properties
        int ProcedureOrdinal { get; set; }
        bool IsEMCode { get; set; }
        bool Provider { get; set; }
        string Procedure { get; set; }
        double Fee { get; set; }
        double RVU { get; set; }
        string[] Modifiers { get; }
        string[] DiagnosisCodes { get; }
        bool SingleProcedure { get; set; }

        //Methods
        void SetTitle(string _Title);

        //Data Property
        clsVisitProceduresData Data { get; set; }
    }
}
