/*
 * Maps an incoming id/name pair onto a destination dictionary of id to name, and asks the user
 * when they clash. getId returns the id to use and, whenever it sets shouldAdd, has already added
 * the pair to destElems. A matching id and name returns the id unchanged. If the name exists under
 * a different id, answering Yes reuses that id. If the id is taken by another name, the user is
 * prompted for a replacement, prefilled with the lowest free numeric id.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;

namespace Mibemex.DataAccess
{
    public static class IdConversion
    {
        public static string getId(string table, KeyValuePair<string, string> input,
            Dictionary<string, string> destElems, out bool shouldAdd)
        {
            shouldAdd = false;
            Dictionary<string, string> tmp = new Dictionary<string, string>();

            string name = input.Value;
            string id = input.Key;

            // When neither the id nor the name is present, control skips to the plain add at the
            // end.
            if (destElems.ContainsKey(id) || destElems.ContainsValue(name))
            {
                if (destElems.ContainsKey(id) && destElems[id].ToString() == name) return id;
                if (destElems.ContainsValue(name))
                {
                    string tmpId = "";
                    foreach (KeyValuePair<string, string> pair in destElems)
                    {
                        // If several ids share the name, the last one enumerated becomes tmpId.
                        if (pair.Value.Equals(name) && !pair.Key.Equals(id))
                        {
                            tmpId = pair.Key.ToString();
                        }
                    }
                    DialogInfo info = new DialogInfo();
                    info.DlgButtons = DialogButtons.YesNo;
                    info.DlgTitle = "Duplicate " + table + " Names" + " (" + name + "#" + id + ")";
                    info.DlgMessage = "Another " + table + " has been found with the name \"" + name +
                                      "\", but with a different ID (\"" + tmpId +
                                      "\"). Is this the same " + table + "?";
                    info.DlgType = DialogType.Error;

                    frmError err = new frmError(info);
                    if (err.ShowDialog() == DialogResult.Yes)
                    {
                        return tmpId;
                    }
                }
                // Reached when the name match was declined or only the id matched. If the id
                // itself is free, the pair is added under its own id below.
                int i = 1;
                if (destElems.ContainsKey(id))
                {
                    while (true)
                    {
                        // Finds the lowest positive integer id not already used. For example, keys
                        // "1", "2" and "4" give "3" as the suggested value.
                        while (destElems.ContainsKey(i.ToString()) || tmp.ContainsKey(i.ToString()))
                        {
                            i++;
                        }
                        DialogInfo info =
                            new DialogInfo
                            {
                                DlgButtons = DialogButtons.None,
                                DlgTitle = "Duplicate IDs" + " (" + id + ")",
                                DlgReason =
                                    destElems[id] + " is already using this ID" + " " +
                                    "Please enter a new ID for " + name + ".",
                                DlgType = DialogType.Error
                            };
                        frmError frmErr = new frmError(info);
                        frmErr.txtPrompt.Visible = true;

                        frmErr.txtPrompt.Text = i.ToString();

                        // Any result other than OK reopens the prompt, so the loop ends only with
                        // an accepted id.
                        if (frmErr.ShowDialog() != DialogResult.OK) continue;

                        // Plus signs are removed from the entered id. If the entered id is already
                        // held by the same name, it is returned without adding anything and
                        // shouldAdd stays false. If another name holds it, the prompt repeats.
                        id = frmErr.txtPrompt.Text.Replace("+", "");
                        // This id is added to destElems, like the other paths that set shouldAdd.
                        if (!destElems.ContainsKey(id))
                        {
                            destElems.Add(id, input.Value);
                            shouldAdd = true;
                            return id;
                        }
                        if (destElems[id].ToString() == input.Value) return id;
                    }
                }
                destElems.Add(id, input.Value);
                shouldAdd = true;
                return id;
            }
            destElems.Add(id, input.Value);
            shouldAdd = true;
            return id;
        }
    }
}
