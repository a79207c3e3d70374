/*
 * Rewrites a track's tag fields from up to 15 custom tag rules stored in the music database.
 * RegisterCustomTags must run first: it loads each rule's format string, target field and
 * must-exist flag into parallel arrays indexed 0–14 and sets customTagsRegistered, and until that
 * flag is set ProcessActions and LogActions do nothing. ProcessActions expands each format string,
 * first replacing #tag references with values fetched through a caller-supplied function, then
 * @Field tokens with the current ref values. It then writes the result into the rule's target
 * field, appending when that field already received a non-empty value earlier in the same call.
 * FieldMapped reports whether a field has a non-blank format.
 */
using System;
using System.Collections;
using System.IO;

using CustomFunctions;

namespace MP3db
{
    public class ImportActions
    {
        /// <summary>
        /// Rule numbers 1–15 map to slots 0–14; a rule number with no row clears its slot.
        /// customTagsRegistered becomes true only if at least one row exists.
        /// </summary>
        public void RegisterCustomTags()
        {
            // Any exception ends loading silently, leaving the slots after the failing one as they
            // were.
            try
            {
                for (int i = 0; i < 15; i++)
                {
                    MusicDB.CustomTagsRow CT = MyMusic.MusicDatabase.CustomTags.FindByCustomTagNo(i + 1);
                    if (CT == null)
                    {
                        formatValues[i] = "";
                        customTagFields[i] = "";
                        customTagMustExist[i] = false;
                        continue;
                    }
                    formatValues[i] = CT.IsFormatValueNull() ? "" : CT.FormatValue;
                    // A rule targeting Soloist is stored as Performer; ProcessActions writes both
                    // names to the soloist ref.
                    customTagFields[i] = CT.CustomTagField == "Soloist" ? "Performer" : CT.CustomTagField;
                    // Keyed by the name as stored in the row, before the Soloist rename; when two
                    // rows target the same field the later slot wins, so FieldMapped checks only
                    // that slot.
                    lookupFields[CT.CustomTagField] = i;
                    customTagMustExist[i] = !CT.IsMustExistNull() && CT.MustExist;
                    customTagsRegistered = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// True when the field has a rule whose format string is not blank. The Hashtable value is
        /// a boxed int, hence the ToString and Parse; any exception yields false.
        /// </summary>
        public bool FieldMapped(string field)
        {
            try
            {
                return lookupFields.ContainsKey(field) && (formatValues[int.Parse(lookupFields[field].ToString())]).Trim() != "";
            }
            catch
            {
                return false;
            }
        }

        public void LogActions(StreamWriter log)
        {
            if (customTagsRegistered)
            {
                log.Write("Custom Tags: ");
                for (int i = 0; i < formatValues.Length; i++)
                {
                    string v = formatValues[i];
                    if (!string.IsNullOrEmpty(v))
                    {
                        log.Write(string.Format("[{0}] {1} ", i, v));
                    }
                }
                log.WriteLine();
            }
        }
        
        /// <summary>
        /// fn(context, id) returns the value of tag id, and an empty string counts as missing.
        /// Slots run in order 0–14 and the refs are updated in place, so an @ token in a later slot
        /// sees what earlier slots wrote.
        /// </summary>
        public void ProcessActions(Func<object,string,string> fn, Object context, 
            ref string[] customColumns, ref string title, ref string artist, ref string albumartist, ref string comments, ref string composer, ref string conductor,
            ref string band, ref string soloist, ref string label, ref string album, ref string genre, ref string lyrics, ref bool? bonus, 
            ref string groupheading, ref string albumsub, ref string disksub, ref string albumNotes
            )
        {
            if (customTagsRegistered)
            {
                LogDebug.WriteLine(". . ProcessActions");

                ArrayList addedFields = new ArrayList();

                for (int cti = 0; cti < 15; cti++)
                {
                    // Slots without a row were cleared to "" by RegisterCustomTags.
                    if (customTagFields[cti] == "")
                        continue;

                    string fmtVal = formatValues[cti];

                    string fmtValTag = getTagID(fmtVal);

                    bool tagMissing = false;

                    // Each pass takes the first #id, fetches its value and replaces every "#id"
                    // with that value stripped of '#', so a value cannot add a new reference.
                    // Example: "#TPE2 - @Album" with "Band#1" returned becomes "Band1 - @Album".
                    // The loop stops at the first '#' not followed by a letter, digit or
                    // underscore.
                    while (fmtValTag != "")
                    {
                        string tagValue = fn.Invoke(context, fmtValTag);
                        if (tagValue == "")
                        {
                            tagMissing = true;
                            // A missing tag in a non-must-exist rule is simply replaced by empty
                            // text and expansion goes on.
                            if (customTagMustExist[cti])
                                break;
                        }
                        fmtVal = fmtVal.Replace("#" + fmtValTag, tagValue.Replace("#", ""));

                        fmtValTag = getTagID(fmtVal);
                    }

                    // A must-exist rule with a missing tag leaves its target field untouched.
                    if (tagMissing && customTagMustExist[cti])
                        continue;

                    // Replacement order matters: @AlbumArtist and @AlbumSubheader go before
                    // @Album, since "@Album" is their prefix and would otherwise turn
                    // "@AlbumArtist" into the album value plus "Artist". Each continue skips the
                    // whole slot when a must-exist rule meets an empty source value, and every
                    // replacement trims the whole string.
                    if (fmtVal.Contains("@"))
                    {
                        if (fmtVal.Contains("@AlbumArtist"))
                        {
                            if (albumartist.Length == 0 && customTagMustExist[cti])
                                continue;
                            fmtVal = fmtVal.Replace("@AlbumArtist", albumartist).Trim();
                        }
                        if (fmtVal.Contains("@AlbumSubheader"))
                        {
                            if (albumsub.Length == 0 && customTagMustExist[cti])
                                continue;
                            fmtVal = fmtVal.Replace("@AlbumSubheader", albumsub).Trim();
                        }
                        if (fmtVal.Contains("@Album"))
                        {
                            if (album.Length == 0 && customTagMustExist[cti])
                                continue;
                            fmtVal = fmtVal.Replace("@Album", album).Trim();
                        }
                        if (fmtVal.Contains("@Artist"))
                        {
                            if (artist.Length == 0 && customTagMustExist[cti])
                                continue;
                            fmtVal = fmtVal.Replace("@Artist", artist).Trim();
                        }
                        if (fmtVal.Contains("@Band"))
                        {
                            if (band.Length == 0 && customTagMustExist[cti])
                                continue;
                            fmtVal = fmtVal.Replace("@Band", band).Trim();
                        }
                        if (fmtVal.Contains("@Comment"))
                        {
                            if (comments.Length == 0 && customTagMustExist[cti])
                                continue;
                            fmtVal = fmtVal.Replace("@Comment", comments).Trim();
                        }
                        if (fmtVal.Contains("@Composer"))
                        {
                            if (composer.Length == 0 && customTagMustExist[cti])
                                continue;
                            fmtVal = fmtVal.Replace("@Composer", composer).Trim();
                        }
                        if (fmtVal.Contains("@Conductor"))
                        {
                            if (conductor.Length == 0 && customTagMustExist[cti])
                                continue;
                            fmtVal = fmtVal.Replace("@Conductor", conductor).Trim();
                        }
                        // Counts down from 10 so "@Custom10" is not consumed as "@Custom1"
                        // followed by "0". A continue inside this inner loop would only advance
                        // cusi, so a flag carries the skip out to the slot loop.
                        bool missingCustomValue = false;
                        for (int cusi = 10; cusi >= 1; cusi--)
                        {
                            if (fmtVal.Contains("@Custom" + cusi.ToString()))
                            {
                                if (customColumns[cusi - 1].Length == 0 && customTagMustExist[cti])
                                {
                                    missingCustomValue = true;
                                    break;
                                }
                                fmtVal = fmtVal.Replace("@Custom" + cusi.ToString(), customColumns[cusi - 1]).Trim();
                            }
                        }
                        if (missingCustomValue)
                            continue;

                        if (fmtVal.Contains("@DiscSubheader"))
                        {
                            if (disksub.Length == 0 && customTagMustExist[cti])
                                continue;
                            fmtVal = fmtVal.Replace("@DiscSubheader", disksub).Trim();
                        }
                        if (fmtVal.Contains("@Genre"))
                        {
                            if (genre.Length == 0 && customTagMustExist[cti])
                                continue;
                            fmtVal = fmtVal.Replace("@Genre", genre).Trim();
                        }
                        if (fmtVal.Contains("@GroupHeading"))
                        {
                            if (groupheading.Length == 0 && customTagMustExist[cti])
                                continue;
                            fmtVal = fmtVal.Replace("@GroupHeading", groupheading).Trim();
                        }
                        if (fmtVal.Contains("@Label"))
                        {
                            if (label.Length == 0 && customTagMustExist[cti])
                                continue;
                            fmtVal = fmtVal.Replace("@Label", label).Trim();
                        }
                        // @Performer draws on the soloist ref.
                        if (fmtVal.Contains("@Performer"))
                        {
                            if (soloist.Length == 0 && customTagMustExist[cti])
                                continue;
                            fmtVal = fmtVal.Replace("@Performer", soloist).Trim();
                        }
                        if (fmtVal.Contains("@Title"))
                        {
                            if (title.Length == 0 && customTagMustExist[cti])
                                continue;
                            fmtVal = fmtVal.Replace("@Title", title).Trim();
                        }
                    }

                    // A field already in addedFields gets the result appended when it is
                    // non-empty; otherwise it is replaced by the result, even an empty one.
                    // Example: slot 0 writes Label "A", slot 3 writes " / B", giving "A / B".
                    // "CustomN" writes customColumns[N-1], so "Custom3" goes to index 2. Composer
                    // appends without the empty check, so an empty later result leaves it
                    // unchanged.
                    if (customTagFields[cti].StartsWith("Custom"))
                    {
                        if (addedFields.Contains(customTagFields[cti]) && fmtVal != "")
                            customColumns[int.Parse(customTagFields[cti].Replace("Custom", "")) - 1] += fmtVal;
                        else
                            customColumns[int.Parse(customTagFields[cti].Replace("Custom", "")) - 1] = fmtVal;
                    }
                    else if (customTagFields[cti] == "Label")
                        label = addedFields.Contains(customTagFields[cti]) && fmtVal != "" ? label + fmtVal : fmtVal;
                    else if (customTagFields[cti] == "GroupHeading")
                        groupheading = addedFields.Contains(customTagFields[cti]) && fmtVal != "" ? groupheading + fmtVal : fmtVal;
                    else if (customTagFields[cti] == "Composer")
                        composer = addedFields.Contains(customTagFields[cti]) ? composer + fmtVal : fmtVal;
                    else if (customTagFields[cti] == "Performer" || customTagFields[cti] == "Soloist")
                        soloist = addedFields.Contains(customTagFields[cti]) && fmtVal != "" ? soloist + fmtVal : fmtVal;
                    else if (customTagFields[cti] == "Conductor")
                        conductor = addedFields.Contains(customTagFields[cti]) && fmtVal != "" ? conductor + fmtVal : fmtVal;
                    else if (customTagFields[cti] == "Album")
                        album = addedFields.Contains(customTagFields[cti]) && fmtVal != "" ? album + fmtVal : fmtVal;
                    else if (customTagFields[cti] == "AlbumArtist")
                        albumartist = addedFields.Contains(customTagFields[cti]) && fmtVal != "" ? albumartist + fmtVal : fmtVal;
                    else if (customTagFields[cti] == "Artist")
                        artist = addedFields.Contains(customTagFields[cti]) && fmtVal != "" ? artist + fmtVal : fmtVal;
                    else if (customTagFields[cti] == "Band")
                        band = addedFields.Contains(customTagFields[cti]) && fmtVal != "" ? band + fmtVal : fmtVal;
                    else if (customTagFields[cti] == "Comment")
                        comments = addedFields.Contains(customTagFields[cti]) && fmtVal != "" ? comments + fmtVal : fmtVal;
                    else if (customTagFields[cti] == "Genre")
                        genre = addedFields.Contains(customTagFields[cti]) && fmtVal != "" ? genre + fmtVal : fmtVal;
                    else if (customTagFields[cti] == "Title")
                        title = addedFields.Contains(customTagFields[cti]) && fmtVal != "" ? title + fmtVal : fmtVal;
                    else if (customTagFields[cti] == "AlbumSubheader")
                        albumsub = addedFields.Contains(customTagFields[cti]) && fmtVal != "" ? albumsub + fmtVal : fmtVal;
                    else if (customTagFields[cti] == "DiscSubheader")
                        disksub = addedFields.Contains(customTagFields[cti]) && fmtVal != "" ? disksub + fmtVal : fmtVal;
                    else if (customTagFields[cti] == "TrackNotes")
                        lyrics = addedFields.Contains(customTagFields[cti]) && fmtVal != "" ? lyrics + fmtVal : fmtVal;
                    else if (customTagFields[cti] == "AlbumNotes")
                        albumNotes = addedFields.Contains(customTagFields[cti]) && fmtVal != "" ? albumNotes + fmtVal : fmtVal;
                    else if (customTagFields[cti] == "BonusTrack" && fmtVal != "")
                    {
                        // "1" and "0" are accepted directly; otherwise bool.TryParse takes "true"
                        // or "false" in any case and sets b to false for other text. An empty
                        // result leaves bonus as it was, and this target never appends.
                        bool b = false;
                        if (fmtVal == "1")
                            b = true;
                        else if (fmtVal == "0")
                            b = false;
                        else
                            bool.TryParse(fmtVal, out b);
                        bonus = b;
                    }
                    // Only targets that received non-empty text are recorded, so an empty result
                    // does not make later slots append.
                    if (fmtVal != "")
                        addedFields.Add(customTagFields[cti]);
                }
                LogDebug.WriteLine(". . ProcessActions done");
            }
        }

        /// <summary>
        /// Returns the run of letters, digits and underscores after the first '#', for example
        /// "TIT2" from "x #TIT2-y"; returns "" when there is no '#' or when a different character
        /// follows it.
        /// </summary>
        string getTagID(string val)
        {
            int s = val.IndexOf("#");
            if (s == -1)
                return "";

            string tagid = "";
            for (int i = (s + 1); i < val.Length; i++)
            {
                if (!Char.IsLetterOrDigit(val[i]) && val[i] != '_')
                    break;

                tagid += val[i].ToString();
            }

            return tagid;
        }

        /// <summary>
        /// formatValues, customTagFields and customTagMustExist are parallel arrays indexed by
        /// slot, which is the rule number minus one.
        /// </summary>
        string[] formatValues = new string[15];
        string[] customTagFields = new string[15];
        /// <summary>
        /// Maps a field name to the slot of its rule, read by FieldMapped.
        /// </summary>
        System.Collections.Hashtable lookupFields = new System.Collections.Hashtable();
        bool[] customTagMustExist = new bool[15];
        public bool customTagsRegistered;

        string[] customColumns = new string[0];
    }
}
