/*
 * Shared contracts for decision screens and element controls: an area enum, a decision interface,
 * a click hook, and an unset notification whose payload identifies the element being cleared.
 */
using System;

namespace Mibemex.UIControls
{
    public enum Area
    {
        TeachingPhysician = 0,
        IncidentTo = 1,
        MedicalNecessity = 2,
        EM = 3,
        CPT = 4
    }

    public interface iDecision
    {
        void Show();
        void bringStartingTabToFocus();
        Boolean IsClean();
        void CalculateNow();
        byte[] GetDecisionLevels();
    }

    public interface iBraleNiaEventHook
    {
        event clsDelegates.elemClicked Click;
    }

    public struct BraleNiaUnsetEventArgs
    {
        public int ElementTypeID;
        public string ElementID;
        public int CategoryID;
        public string Ordinal;
        public string OtherGUID;
    }

    /// <summary>
    /// The element details travel by value as a struct, alongside the check state.
    /// </summary>
    public delegate void BraleNiaUnset(BraleNiaUnsetEventArgs e, Boolean isChecked);

    public interface iBraleNiaSettable
    {
        /// <summary>
        /// Both parameters are optional, defaulting to -1 and null.
        /// </summary>
        Boolean ContainsElement(int intElementID = -1, string strElementID=null);
        void BraleNiaSetElement(string ElementID, Boolean isChecked, int categoryID = -1, int ordinal = -1);

        event BraleNiaUnset ElementUnset;
    }
}
