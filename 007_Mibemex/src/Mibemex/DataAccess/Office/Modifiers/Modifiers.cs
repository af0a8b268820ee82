/*
 * Public entry point for modifier storage that forwards every call unchanged to an internal
 * clsModifiers. That clsModifiers is bound to a clsOffice created in the constructor, so each
 * Modifiers instance owns its own clsOffice and callers need no access to the internal types.
 */
#region
using System.Collections.Generic;
#endregion

namespace Mibemex.DataAccess.Office.Modifiers
{
    public class Modifiers
    {
        private clsOffice cls_Office;
        private clsModifiers cls_Modifiers;

        public Modifiers()
        {
            cls_Office = new clsOffice();
            cls_Modifiers = new clsModifiers(cls_Office);
        }

        public void AddModifier(clsModifiersData MData)
        {
            cls_Modifiers.AddModifier(MData);
        }

        public void AddModifiers(IEnumerable<clsModifiersData> MData)
        {
            cls_Modifiers.AddModifiers(MData);
        }

        public void UpdateModifier(clsModifiersData MData)
        {
            cls_Modifiers.UpdateModifier(MData);
        }

        public void UpdateModifiers(IEnumerable<clsModifiersData> MData, string OfficeID)
        {
            cls_Modifiers.UpdateModifiers(MData, OfficeID);
        }

        /// <summary>
        /// The second argument is matched against ModifierID, while GetModifier matches its second
        /// argument against the Modifier code.
        /// </summary>
        public void DeleteModifier(string _OfficeID, string _Modifier)
        {
            cls_Modifiers.DeleteModifier(_OfficeID, _Modifier);
        }

        public void DeleteModifiers(string _OfficeID)
        {
            cls_Modifiers.DeleteModifiers(_OfficeID);
        }

        public clsModifiersData GetModifier(string _OfficeID, string _Modifier)
        {
            return cls_Modifiers.GetModifier(_OfficeID, _Modifier);
        }

        /// <summary>
        /// Returns null rather than an empty sequence when the office has no modifiers.
        /// </summary>
        public IEnumerable<clsModifiersData> GetModifiers(string _OfficeID)
        {
            return cls_Modifiers.GetModifiers(_OfficeID);
        }

        public IEnumerable<string> GetModifierCodes(string _OfficeID)
        {
            return cls_Modifiers.GetModifierCodes(_OfficeID);
        }

        public void SaveModifier(clsModifiersData SelectedModifier)
        {
            cls_Modifiers.SaveModifier(SelectedModifier);
        }
    }
}
