/*
 * Generates random passwords from named length and character-group settings, and passes reading
 * and editing of stored password settings on to clsPasswordSettings. GeneratePassword turns the
 * settings into a minimum length, a maximum length and a list of character groups. It then picks a
 * length and fills each position by drawing a group, then a character from that group. Each group
 * is used once before any group repeats, and no character in a group repeats until that group has
 * been used up. The nested SecureRandom class supplies the random numbers.
 */
using System;
using System.Collections.Generic;

namespace Mibemex.DataAccess.Office.Password_Settings
{
    public class PasswordSettings
    {
        private clsOffice cls_Office;
        private clsPasswordSettings cls_PasswordSettings;



        /// <summary>
        /// Constructor
        /// </summary>
        public PasswordSettings()
        {
            this.cls_Office = new clsOffice();
            // The accessor is given the clsOffice created on the line above, so both fields share
            // it.
            this.cls_PasswordSettings = new clsPasswordSettings(cls_Office);
        }

        /// <summary>
        /// Get the password settings from the database.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<clsPasswordSettingsData> GetPasswordSettings()
        {
            return this.cls_PasswordSettings.GetPasswordSettings();
        }



        public void EditPasswordSetting(clsPasswordSettingsData PSData)
        {
            // The stored row is found by PSData.PasswordSettingID and its fields are overwritten;
            // an ID with no stored row makes the lookup throw.
            this.cls_PasswordSettings.EditPasswordSetting(PSData);
        }


        /// <summary>
        /// _settings and _values are read in parallel by index, so _values needs at least as many
        /// entries as _settings. Unknown names are ignored, and a negative length value returns an
        /// empty string.
        /// </summary>
        public string GeneratePassword(string[] _settings, string[] _values)
        {
            int minLength = 6;
            int maxLength = 6; //minLength has to be lower than maxLength

            string ucStr = "abcdefgijkmnopqrstwxyz";
            string uppStr = "ABCDEFGHJKLMNPQRSTWXYZ";
            string specialStr = ".,:;@#^()<>[]*$-+?_&=!%{}/\\|";
            string numStr = "23456789";

            //Sample
            char[][] pcsArr = { ucStr.ToCharArray(), uppStr.ToCharArray(), numStr.ToCharArray() };

            for (int x = 0; x < _settings.Length; x++)
            {
                switch (_settings[x])
                {
                    case "MIN_LENGTH": if (Convert.ToInt32(_values[x]) > 0)
                        {
                            minLength = Convert.ToInt32(_values[x]);
                        }
                        else if (Convert.ToInt32(_values[x]) < 0)
                        {
                            return "";
                        };
                        break;
                    // This check uses minLength as it stands at this point, so order matters: with
                    // MAX_LENGTH 8 listed before MIN_LENGTH 10, maxLength stays 8 and the length
                    // step below falls back to exactly minLength. A zero or too-small value is
                    // raised to minLength.
                    case "MAX_LENGTH": if (Convert.ToInt32(_values[x]) < 0)
                        {
                            return "";
                        }
                        else if (Convert.ToInt32(_values[x]) < minLength)
                        {
                            maxLength = minLength;
                        }
                        else if (Convert.ToInt32(_values[x]) > 0)
                        {
                            maxLength = Convert.ToInt32(_values[x]);
                        };
                        break;
                    case "SPECIAL_CHARS": if (Convert.ToBoolean(_values[x]) == true)
                        {
                            pcsArr = new char[][] { ucStr.ToCharArray(), uppStr.ToCharArray(), numStr.ToCharArray(), specialStr.ToCharArray() };
                        }
                        ; break;
                    default: break;

                }
            }
            //Sample Ends

            int[] pcsLengthArr = new int[pcsArr.Length];
            for (int i = 0; i < pcsLengthArr.Length; i++)
            {
                pcsLengthArr[i] = pcsArr[i].Length;
            }

            // pcsRemainingArr holds group indices; slots 0 to pcsRemainingIndex are the groups not
            // yet used in the current round.
            int[] pcsRemainingArr = new int[pcsArr.Length];
            for (int i = 0; i < pcsRemainingArr.Length; i++)
            {
                pcsRemainingArr[i] = i;
            }

            //Secure random number source.
            System.Random rndSeed = new SecureRandom();

            char[] password = null;
            if (minLength < maxLength)
            {
                // Next excludes its upper bound, so the +1 makes maxLength reachable: min 6 and
                // max 10 give a length from 6 to 10.
                password = new char[rndSeed.Next(minLength, maxLength + 1)];
            }
            else
            {
                password = new char[minLength];
            }

            int pcsRemainingIndex = pcsRemainingArr.Length - 1;
            for (int i = 0; i < password.Length; i++)
            {

                //Select Parent Collection to pull from.
                int pcsRemainingRndPointer;
                // When only slot 0 is left it is taken without a random draw.
                if (pcsRemainingIndex == 0)
                {
                    pcsRemainingRndPointer = 0;
                }
                else
                {
                    pcsRemainingRndPointer = rndSeed.Next(0, pcsRemainingIndex + 1);
                }
                int pcsArrRndPointer = pcsRemainingArr[pcsRemainingRndPointer];
                int pcsRemainingLengthIndex = pcsLengthArr[pcsArrRndPointer] - 1;

                //Select Random character to pull from above selected collection.
                int pcsLengthRndPointer;
                if (pcsRemainingLengthIndex == 0)
                {
                    pcsLengthRndPointer = 0;
                }
                else
                {
                    pcsLengthRndPointer = rndSeed.Next(0, pcsRemainingLengthIndex + 1);
                }
                password[i] = pcsArr[pcsArrRndPointer][pcsLengthRndPointer];

                //Adjust last caharcter pointer of collection, so it is not repetaed.
                if (pcsRemainingLengthIndex == 0)
                {
                    // The last unused character was just taken, so the group is refilled to its
                    // full length and a new cycle starts.
                    pcsLengthArr[pcsArrRndPointer] = pcsArr[pcsArrRndPointer].Length;
                }
                else
                {
                    // The chosen character is swapped to the end of the unused range, and the
                    // range then shrinks by one. It cannot be drawn again until the range is
                    // refilled; with 8 digits, 8 draws from that group use each digit once.
                    if (pcsRemainingLengthIndex != pcsLengthRndPointer)
                    {
                        char tmpChar = pcsArr[pcsArrRndPointer][pcsRemainingLengthIndex];
                        pcsArr[pcsArrRndPointer][pcsRemainingLengthIndex] = pcsArr[pcsArrRndPointer][pcsLengthRndPointer];
                        pcsArr[pcsArrRndPointer][pcsLengthRndPointer] = tmpChar;
                    }
                    pcsLengthArr[pcsArrRndPointer] -= 1; ;

                }

                //Move the collection Pilar to prevent the same group from picking up.
                if (pcsRemainingIndex == 0)
                {
                    // Every group has now been used once in this round, so all slots become
                    // available again.
                    pcsRemainingIndex = pcsRemainingArr.Length - 1;
                }
                else
                {
                    // Groups use the same swap-and-shrink: with 3 groups, each run of 3 characters
                    // uses every group once in random order, so a password of at least 3
                    // characters contains each group.
                    if (pcsRemainingIndex != pcsRemainingRndPointer)
                    {
                        int tmpcsPwd = pcsRemainingArr[pcsRemainingIndex];
                        pcsRemainingArr[pcsRemainingIndex] = pcsRemainingArr[pcsRemainingRndPointer];
                        pcsRemainingArr[pcsRemainingRndPointer] = tmpcsPwd;
                    }
                    pcsRemainingIndex--;

                }




            }
            return new string(password);
        }//Random Password Generator

        /// <summary>
        /// Random source backed by a cryptographic random number generator.
        /// </summary>
        private class SecureRandom : System.Random
        {
            private readonly System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider();

            public override int Next(int minValue, int maxValue)
            {
                if (maxValue <= minValue)
                    return minValue;
                byte[] randomBytes = new byte[4];
                rng.GetBytes(randomBytes);
                // Four random bytes form an unsigned value that is reduced modulo the range width
                // and shifted by minValue; the width is computed as long to avoid int overflow.
                // For example, Next(0, 3) gives value % 3, which is 0 to 2.
                return (int)(minValue + (BitConverter.ToUInt32(randomBytes, 0) % (uint)((long)maxValue - minValue)));
            }
        }

    }// Class ends
}
