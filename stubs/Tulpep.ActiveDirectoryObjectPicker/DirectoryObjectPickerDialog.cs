// Stand-in for the Tulpep.ActiveDirectoryObjectPicker library (not served by any package registry):
// only the members the Administrator Panel calls. A small dialog takes account names, resolves each in
// the local computer or the joined domain (System.DirectoryServices.AccountManagement) and hands back
// the objects with the attributes asked for (objectSid, name/displayName).
using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Drawing;
using System.Security.Principal;
using System.Windows.Forms;

namespace Tulpep.ActiveDirectoryObjectPicker
{
    /// <summary>
    /// Imitates the library's account picker with a small form. The user types names separated by
    /// semicolons, and OK resolves each one through a machine or domain PrincipalContext. Any name
    /// that is not found, is not a user or group, or is of a kind that AllowedObjectTypes excludes
    /// stops the search. On success the results go to SelectedObjects and the form closes with
    /// DialogResult.OK.
    /// </summary>
    [Flags]
    public enum ObjectTypes
    {
        None = 0,
        Users = 1,
        Groups = 2,
        Computers = 4,
        Contacts = 8,
        BuiltInGroups = 16,
        WellKnownPrincipals = 32,
        All = Users | Groups | Computers | Contacts | BuiltInGroups | WellKnownPrincipals
    }

    [Flags]
    public enum Locations
    {
        None = 0,
        LocalComputer = 1,
        JoinedDomain = 2,
        EnterpriseDomain = 4,
        GlobalCatalog = 8,
        ExternalDomain = 16,
        Workgroup = 32,
        UserEntered = 64,
        All = LocalComputer | JoinedDomain | EnterpriseDomain | GlobalCatalog | ExternalDomain | Workgroup | UserEntered
    }

    /// <summary>One picked user or group.</summary>
    public class DirectoryObject
    {
        public DirectoryObject(string name, string path, string schemaClassName, string upn, object[] fetchedAttributes)
        {
            Name = name;
            Path = path;
            SchemaClassName = schemaClassName;
            Upn = upn;
            FetchedAttributes = fetchedAttributes;
        }

        public string Name { get; }
        public string Path { get; }
        public string SchemaClassName { get; }
        public string Upn { get; }
        /// <summary>Values in the order of <see cref="DirectoryObjectPickerDialog.AttributesToFetch"/>.</summary>
        public object[] FetchedAttributes { get; }
    }

    /// <summary>
    /// Unlike the library's dialog, which opens the Windows object picker, this stub is a plain
    /// form with one text box. It never reads ShowAdvancedView or AllowedLocations, and only the
    /// JoinedDomain flag of DefaultLocations chooses where names are looked up.
    /// </summary>
    public class DirectoryObjectPickerDialog : Form
    {
        public ObjectTypes AllowedObjectTypes { get; set; } = ObjectTypes.All;
        public Locations AllowedLocations { get; set; } = Locations.All;
        public Locations DefaultLocations { get; set; } = Locations.LocalComputer;
        public bool MultiSelect { get; set; }
        public bool ShowAdvancedView { get; set; }
        public List<string> AttributesToFetch { get; set; } = new List<string>();
        public DirectoryObject[] SelectedObjects { get; private set; } = new DirectoryObject[0];

        private readonly TextBox txtNames = new TextBox();

        public DirectoryObjectPickerDialog()
        {
            Text = "Select Users or Groups";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 110);
            var lbl = new Label { Text = "Enter the object names to select (separate names with ;):", Location = new Point(12, 12), AutoSize = true };
            txtNames.Location = new Point(12, 36);
            txtNames.Width = 396;
            var ok = new Button { Text = "OK", Location = new Point(252, 72) };
            var cancel = new Button { Text = "Cancel", Location = new Point(333, 72), DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) => Resolve();
            Controls.AddRange(new Control[] { lbl, txtNames, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private void Resolve()
        {
            var names = txtNames.Text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (names.Length == 0 || (!MultiSelect && names.Length > 1))
            {
                MessageBox.Show(this, MultiSelect ? "Enter at least one name." : "Enter one name.", Text);
                return;
            }
            var found = new List<DirectoryObject>();
            try
            {
                bool domain = (DefaultLocations & Locations.JoinedDomain) != 0;
                using (var context = new PrincipalContext(domain ? ContextType.Domain : ContextType.Machine))
                {
                    foreach (var raw in names)
                    {
                        string name = raw.Trim();
                        Principal principal = Principal.FindByIdentity(context, name);
                        bool isUser = principal is UserPrincipal;
                        bool isGroup = principal is GroupPrincipal;
                        if (principal == null
                            || (isUser && (AllowedObjectTypes & ObjectTypes.Users) == 0)
                            || (isGroup && (AllowedObjectTypes & (ObjectTypes.Groups | ObjectTypes.BuiltInGroups)) == 0)
                            || (!isUser && !isGroup))
                        {
                            MessageBox.Show(this, "An object named \"" + name + "\" cannot be found.", Text);
                            return;
                        }
                        found.Add(ToDirectoryObject(principal, isUser));
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "The directory could not be searched: " + ex.Message, Text);
                return;
            }
            SelectedObjects = found.ToArray();
            DialogResult = DialogResult.OK;
            Close();
        }

        private DirectoryObject ToDirectoryObject(Principal principal, bool isUser)
        {
            var values = new object[AttributesToFetch.Count];
            for (int i = 0; i < AttributesToFetch.Count; i++)
            {
                // Any other attribute stays null in this stub, while the library fetches whatever
                // attributes are named.
                switch (AttributesToFetch[i].ToLowerInvariant())
                {
                    case "objectsid":
                        SecurityIdentifier sid = principal.Sid;
                        if (sid != null)
                        {
                            var bytes = new byte[sid.BinaryLength];
                            sid.GetBinaryForm(bytes, 0);
                            values[i] = bytes;
                        }
                        break;
                    case "name":
                    case "displayname":
                        values[i] = principal.DisplayName ?? principal.Name;
                        break;
                    case "samaccountname":
                        values[i] = principal.SamAccountName;
                        break;
                }
            }
            return new DirectoryObject(principal.SamAccountName ?? principal.Name, principal.DistinguishedName,
                isUser ? "user" : "group", principal.UserPrincipalName, values);
        }
    }
}
