/*
 * Holds licence records and works out which numbers they enable. MergeNumbers must run first: it
 * gathers the numbers from every valid or expired licence into the sorted ValidNumbers array.
 * IsNumberValid then checks that array and picks which licence record should show its splash,
 * updating that record's Splashed flag. The other classes are data holders for licence content,
 * installation keys and dealer signature providers.
 */
using System;
using System.Security.Cryptography;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// A list of licence records plus the merged numbers they enable. The order of the list decides
    /// which record wins in IsNumberValid.
    /// </summary>
    public class LicenceDetailsCollection : System.Collections.Generic.List<LicenceDetails>
    {
        public int[] ValidNumbers;

        public LicenceDetailsCollection()
            : base()
        {
            // An empty array means no number is valid until MergeNumbers has run.
            ValidNumbers = new int[0];
        }


        /// <summary>
        /// Rebuilds ValidNumbers from the records with Valid or Expired status; records with any
        /// other status contribute nothing.
        /// </summary>
        public void MergeNumbers(EntryLog elLicence)
        {
            try
            {
                // Rebuild valid number details in one list with counts.
                ListLongCountCollection llcAll = new ListLongCountCollection();
                foreach (LicenceDetails ld in this)
                {
                    if (ld.lv == LicenceValidities.Valid || ld.lv == LicenceValidities.Expired)
                    {
                        foreach (int intNo in ld.Numbers)
                        {
                            // Each number is added with a count of 1, sorted, and then only its
                            // Identifier is copied into ValidNumbers.
                            ListLongCount llcNew = new ListLongCount(intNo, 1);
                            llcAll.Add(llcNew);
                        }
                    }
                }
                llcAll.Sort();
                ValidNumbers = new int[llcAll.Count];
                for (int Index = 0; Index < llcAll.Count; Index++)
                {
                    ValidNumbers[Index] = (int)llcAll[Index].Identifier;
                }
            }
            catch (Exception exc)
            {
                // A failure is recorded in the supplied log instead of being thrown to the caller.
                elLicence.AddFault(0, "Merge", "Program", AllTexts.ERR_Licence_Fail, exc);
            }
        }


        /// <summary>
        /// Returns whether Number appears in ValidNumbers. OneToSplash is the index of the record
        /// whose splash should be shown now, or -1 if none.
        /// </summary>
        public bool IsNumberValid(int Number, out int OneToSplash)
        {
            OneToSplash = -1;

            bool Ans = false;
            // The lookup is a linear scan of ValidNumbers, which reflects the last MergeNumbers
            // call.
            foreach (int intNo in ValidNumbers)
            {
                if (intNo == Number)
                {
                    Ans = true;
                    break;
                }
            }

            // If valid which is found (Principle before Expired).
            if (Ans)
            {
                // The first Valid record that contains the number wins. An Expired record is used
                // only if no Valid record contains it.
                int PrincipleIndex = -1;
                int ExpiredIndex = -1;
                for (int Index = 0; Index < this.Count; Index++)
                {
                    LicenceDetails ld = this[Index];
                    if (ld.lv == LicenceValidities.Valid)
                    {
                        foreach (int intNo in ld.Numbers)
                        {
                            if (intNo == Number)
                            {
                                PrincipleIndex = Index;
                                break;
                            }
                        }
                    }
                    else if (ld.lv == LicenceValidities.Expired)
                    {
                        foreach (int intNo in ld.Numbers)
                        {
                            if (intNo == Number)
                            {
                                ExpiredIndex = Index;
                                break;
                            }
                        }
                    }

                    // ExpiredIndex keeps the latest Expired match seen before the loop stops. When
                    // no Valid record matches, it ends as the last Expired match in the list.
                    if (PrincipleIndex >= 0)
                    {
                        // Principle pack always found so no point in looking for Expired.
                        break;
                    }
                }

                if (PrincipleIndex >= 0)
                {
                    // Only one splash so only need to do for this.
                    if (this[PrincipleIndex].Splashed == false || Number == 3062 || Number == 3071)
                    {
                        // A Valid record is splashed once, but for the two numbers listed above it
                        // is splashed on every call. An Expired record is splashed only if it has
                        // not been splashed yet.
                        this[PrincipleIndex].Splashed = true;
                        OneToSplash = PrincipleIndex;
                    }
                }
                else if (ExpiredIndex >= 0 && this[ExpiredIndex].Splashed == false)
                {
                    this[ExpiredIndex].Splashed = true;
                    OneToSplash = ExpiredIndex;
                }
            }

            return Ans;
        }

    }


    public class LicenceDetails : IComparable
    {
        public LicenceValidities lv;
        public LicenceTypes lt;
        public string sFileName;

        public string Dealer;
        public DateTime Starts;
        public DateTime Stops;

        public string Contact;
        public string Company;
        public string Address;



        public string Details;
        public string Oldest;
        public int[] Numbers;
        public int CATIStations;

        public bool Splashed;

        public LicenceDetails()
            : base()
        {
            Numbers = new int[0];
        }


        /// <summary>
        /// Sorts newest first: the later Stops date comes first, and a tie falls back to the later
        /// Starts date. If A stops in 2025 and B in 2024, A.CompareTo(B) returns -1, so A is placed
        /// before B.
        /// </summary>
        public int CompareTo(object obj)
        {
            // The argument must be a LicenceDetails, or the cast throws InvalidCastException.
            LicenceDetails comparer = (LicenceDetails)obj;

            // Clumpsy but most readible.
            if (this.Stops < comparer.Stops)
            {
                return +1;
            }

            if (this.Stops > comparer.Stops)
            {
                return -1;
            }

            if (this.Starts < comparer.Starts)
            {
                return +1;
            }

            if (this.Starts > comparer.Starts)
            {
                return -1;
            }

            return 0;
        }
    }


    /// <summary>
    /// Licence packet fields, with nested classes for the core licence content and the packed core
    /// with its test bytes.
    /// </summary>
    public class LicencePacket
    {
        public string Dealer;
        public string Customer;
        public string Licence;
        public DateTime Expires;
        public int LicenceVersion;
        public string ShippingRelease;
        public byte[] Salt;
        public byte[] Pepper;
        public byte[] Chilli;
        public byte[] Ginger;
        public byte[] Pack;

        public LicencePacket()
        {
        }

        public class LicenceCore
        {
            public DateTime Start;
            public DateTime Until;
            public int After;
            public int CATIStations;
            public byte[] Chilli;
            public byte[] Ginger;

            public string Company;
            public string Address1;
            public string Address2;
            public string Address3;
            public string Country;
            public string Postcode;
            public string InstallType;
            public string Contact;
            public string Details;
            public string Modules;
            public string Numbers;
            public string Oldest;

            public LicenceCore()
            {

            }
        }

        public class LicencePackCore
        {
            public byte[] Test;
            public byte[] Core;

            public LicencePackCore()
            {

            }
        }
    }


    public class LicenceInstallDetailsCollection : System.Collections.ObjectModel.Collection<LicenceInstallDetails>
    {
        public LicenceInstallDetailsCollection()
            : base()
        {
            // No code.
        }
    }


    public class LicenceInstallDetails
    {
        public string Version;
        public string Key;
        public string IV;

        public LicenceInstallDetails(string VersionNew)
        {
            Version = VersionNew;
        }
    }


    public class LicenceDealerVersionCollection : System.Collections.ObjectModel.Collection<LicenceDealerVersion>
    {
        public LicenceDealerVersionCollection()
            : base()
        {
            // No code.
        }
    }


    public class LicenceDealerVersion
    {
        public string Dealer;
        public string Version;
        /// <summary>
        /// Each dealer and version pair carries its own DSA provider, which the caller supplies in
        /// the constructor.
        /// </summary>
        public DSACryptoServiceProvider dcsp;

        public LicenceDealerVersion(string VersionNew, string DealerNew, DSACryptoServiceProvider dcspNew)
        {
            Version = VersionNew;
            Dealer = DealerNew;
            dcsp = dcspNew;
        }
    }
}
