// Stand-in for Outlook's interop types (Outlook is a host program that can't be had here).
// Only the members AccessWindows calls. The contacts come from a plain text file: the path in the
// environment variable OUTLOOK_CONTACTS, else contacts.txt beside the program; one contact a line,
// "full name<TAB>e-mail address"; an empty name gives a null FullName.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Outlook
{
    public class ApplicationClass
    {
        public NameSpace GetNamespace(string type)
        {
            return new NameSpace();
        }

        public void Quit()
        {
        }
    }

    public class NameSpace
    {
        public AddressLists AddressLists = new AddressLists();
    }

    public class AddressLists
    {
        /// <summary>1-based, like Outlook's; list 1 holds the contacts.</summary>
        public AddressList this[int index]
        {
            get
            {
                if (index != 1) throw new IndexOutOfRangeException();
                return new AddressList();
            }
        }
    }

    public class AddressList
    {
        public AddressEntries AddressEntries = new AddressEntries();
    }

    public class AddressEntries
    {
        private readonly List<AddressEntry> entries = new List<AddressEntry>();

        public AddressEntries()
        {
            string file = Environment.GetEnvironmentVariable("OUTLOOK_CONTACTS");
            if (string.IsNullOrEmpty(file)) file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "contacts.txt");
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Trim() == "") continue;
                string[] parts = line.Split('\t');
                ContactItem c = new ContactItem();
                c.FullName = parts.Length > 1 && parts[0] != "" ? parts[0] : null;
                c.Email1Address = parts[parts.Length - 1];
                entries.Add(new AddressEntry(c));
            }
        }

        public int Count
        {
            get { return entries.Count; }
        }

        /// <summary>1-based, like Outlook's.</summary>
        public AddressEntry this[int index]
        {
            get { return entries[index - 1]; }
        }
    }

    public class AddressEntry
    {
        private readonly ContactItem contact;

        public AddressEntry(ContactItem contact)
        {
            this.contact = contact;
        }

        public ContactItem GetContact()
        {
            return contact;
        }
    }

    public class ContactItem
    {
        public string FullName;
        public string Email1Address;
    }
}
