/*
 * Builds a browsable HTML catalog from a prepared catalog.xml in a shared music folder. The
 * constructor resolves the folders and empties the catalog output folder. It also refreshes the
 * theme folders from embedded files when the assembly version changes. While the caller writes the
 * XML, imgUrl turns each cover reference into a link, copying images into covers when asked.
 * ProcessXml then writes the XSLT, CSS, theme and script files, runs the transform, and can split
 * each artist's block into its own include file. The _copiedLocalImages map ties these calls
 * together: it makes repeated references to one local image reuse a single copy.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Text;
using CustomControlLibrary;
using CustomFunctions;
using Microsoft.Win32;
using System.Drawing.Imaging;

namespace CatGen
{
   public class GenerateCatalog
   {
      /// <summary>
      /// The defaults here are always overwritten by the constructor arguments.
      /// </summary>
      bool _copyLocalImages = true;
      bool _copyWebImages;
      string _catRoot;
      string _imgRoot;
      string _incRoot;
      string _sharedCatalogParent;
      string catalogThemesFolder;
      bool OptimiseForWeb;
      /// <summary>
      /// Maps a source image's full path to the file name it was given inside covers, so each local
      /// image is copied only once per instance.
      /// </summary>
      Hashtable _copiedLocalImages = new Hashtable();

      /// <summary>
      /// The shared parent folder must be set first, because every other path is combined from it.
      /// </summary>
      public GenerateCatalog(string sharedMusicRootFolderName, bool CopyLocalImages, bool CopyWebImages, bool optimiseForWeb)
      {
         SetSharedCatalogFolder(sharedMusicRootFolderName);

         string root = Path.Combine(_sharedCatalogParent, @"catalog\");
         string imgRoot = Path.Combine(_sharedCatalogParent, "catalog", "covers");
         string incRoot = Path.Combine(_sharedCatalogParent, @"catalog\include");
         catalogThemesFolder = Path.Combine(_sharedCatalogParent, @"catalog_themes\");

         _copyLocalImages = CopyLocalImages;
         _copyWebImages = CopyWebImages;

         _catRoot = root;
         _imgRoot = imgRoot;
         _incRoot = incRoot;
         OptimiseForWeb = optimiseForWeb;

         // Any failure from here on is logged and swallowed, so the object is still built even if
         // clearing or theme copying stopped partway.
         try
         {
            if (!Directory.Exists(root))
            {
               Directory.CreateDirectory(root);
            }

            // Deletes every file in the tree except those ending in catalog.log; the recursive
            // directory delete below then removes subfolders with whatever they hold, so only a
            // log in the root itself survives.
            foreach (string file in Directory.GetFiles(root, "*.*", SearchOption.AllDirectories))
            {
               if (!file.EndsWith("catalog.log"))
               {
                  File.Delete(file);
               }
            }

            foreach (string dir in Directory.GetDirectories(root, "*", SearchOption.TopDirectoryOnly))
            {
               Directory.Delete(dir, true);
            }

            if (CopyLocalImages)
            {
               Directory.CreateDirectory(imgRoot);
            }

            if (OptimiseForWeb)
            {
               Directory.CreateDirectory(incRoot);
            }

            if (!Directory.Exists(this.catalogThemesFolder))
            {
               Directory.CreateDirectory(this.catalogThemesFolder);
            }

            DirectoryInfo catalogThemesDirectoryInfo = new DirectoryInfo(this.catalogThemesFolder);

            string mycurrentVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            if (Properties.Settings.Default.lastVersion != mycurrentVersion || catalogThemesDirectoryInfo.GetDirectories().Length == 0)
            {
               LogDebug.WriteLine(@". copy latest catalog theme folders to application area ");
               CopyUtility.CopyAllEmbeddedFiles("catalog_themes", catalogThemesFolder, CopyUtility.CopyTo.Folder, true);
               Properties.Settings.Default.lastVersion = mycurrentVersion;
               Properties.Settings.Default.Save();
            }
         }
         catch (Exception ex)
         {
            LogDebug.WriteLine("Exception clearing previous catalog: " + ex.Message);
         }
      }

      
      
      #region GetThemes

      /// <summary>
      /// Returns the names of the theme subfolders; one of these is what ProcessXml expects as its
      /// theme argument.
      /// </summary>
      public ArrayList GetThemes()
      {

         ArrayList themes = new ArrayList();

         DirectoryInfo themeFolder = new DirectoryInfo(this.catalogThemesFolder);
         
         foreach (DirectoryInfo themeDirectory in themeFolder.GetDirectories())
         {
            themes.Add(themeDirectory.Name);
         }

         return themes;
      }
      #endregion

      #region imgUrl
      /// <summary>
      /// Returns the text to put in the catalog for an image reference: a covers-relative path when
      /// the image was copied, otherwise a rewritten or unchanged link. Any exception, including
      /// Substring on a link shorter than two characters, returns the link as given.
      /// </summary>
      public string imgUrl(string link)
      {
         string origLink = link;
         try
         {
            // If first character is drive letter, it must be a local file
            if (link.Substring(1,1) == ":")
            {
               FileInfo fi = new FileInfo(link);
               if (_copyLocalImages)
               {
                  // Copy Local Files instead of referencing from original location
                  string newFileName = (string)_copiedLocalImages[fi.FullName];
                  if (newFileName == null)
                  {
                     // Non-ASCII characters are dropped from the name, so a decomposed accented
                     // letter keeps only its base letter. If cover.jpg already exists in covers,
                     // the loop tries cover_1.jpg, then cover_2.jpg, until it finds a free name.
                     string baseName = RemoveAccents(fi.Name);
                     newFileName = baseName;
                     int n = 1;
                     while (File.Exists(Path.Combine(_imgRoot, newFileName)))
                     {
                        newFileName = Path.GetFileNameWithoutExtension(baseName) + "_" + n++ + Path.GetExtension(baseName);
                     }
                     File.Copy(link, Path.Combine(_imgRoot, newFileName));
                     _copiedLocalImages[fi.FullName] = newFileName;
                  }

                  LogDebug.WriteLine(@"imgUrl:: copied local file {0} to {1}/{2}", link, _imgRoot, newFileName);

                  // Backslashes become forward slashes so the result works as a relative URL in
                  // the HTML.
                  return Path.Combine("covers",newFileName).Replace("\\", "/");
               }
               else
               {
                  // Bit handy this one - references whichever covers sub-folder you happen to be pointing to in browser,
                  // so a single code base could easily serve multiple catalog instances on the same machine.

                  LogDebug.WriteLine(@"imgUrl:: return relative file reference {0}", origLink.Replace(_sharedCatalogParent, ".."));

                  return origLink.Replace(_sharedCatalogParent, "..");
               }
            }
            
            // Otherwise we have the URL of a jpg file
            else
            {
               if (_copyWebImages)
               {
                  // The name is taken from the text after the last slash, so a URL ending in
                  // /pic.jpg becomes artist_pic.jpg.
                  string newFileName = "artist_" + link.Substring(link.LastIndexOf("/") + 1);
                  // If that name would resolve outside covers, the remote link is returned and
                  // nothing is written.
                  if (!IsWithinFolder(_imgRoot, Path.Combine(_imgRoot, newFileName)))
                  {
                     LogDebug.WriteLine(@"imgUrl:: return web reference {0}", origLink);

                     return origLink;
                  }
                  // An existing file of that name is reused, so the same URL is downloaded only
                  // once even across calls; the image is written in PNG format.
                  if (!File.Exists(Path.Combine(_imgRoot,newFileName) ))
                  {
                     // Copy Images stored at remote URLs, but convert to .png because it's a better format (transparency).

                     Imaging.GetImageFromURL(link).Save(Path.Combine(_imgRoot,newFileName), ImageFormat.Png);

                     LogDebug.WriteLine(@"imgUrl:: copied web image {0} to {1}/{2}", link, _imgRoot, newFileName);
                  }

                  return Path.Combine("covers",newFileName).Replace("\\","/");
               }

               else
               {
                  LogDebug.WriteLine(@"imgUrl:: return web reference {0}", origLink);

                  return origLink;
               }
            }
         }
         catch (Exception)
         {
            return origLink;
         }
      }
      #endregion 

      #region XmlPath
      /// <summary>
      /// Location where catalog.xml must exist before ProcessXml is called.
      /// </summary>
      public string XmlPath
      {
         get
         {
            return Path.Combine(_catRoot,"catalog.xml");
         }
      }
      #endregion

      #region CatalagFolder
      public string CatalagFolder
      {
         get
         {
            return _catRoot;
         }
      }
      #endregion

      #region ProcessXml
      /// <summary>
      /// Concatenates a number of css files from linked-in folder, along with parameter settings, and generates appropriate html
      /// </summary>
      public string ProcessXml(bool classicalMode, bool jsIndex, bool IncludeArtistImage, bool IncludeAlbumInfo, bool IncludeCovers, bool IncludeTracks, bool IncludeRatings, bool OneTrackPerLine, bool ShorterInfo, string title, string theme, bool DeleteXMLandXSLT)
      {
         // The XML is a precondition; without it nothing is written and an exception is thrown.
         if (!File.Exists(XmlPath))
         {
            throw new Exception("Error - xml file is expected in " + XmlPath + " prior to calling ProcessXml");
         }

         LogDebug.WriteLine("Set Up");
         #region Set up catalog.xslt
         string xslt = Properties.Resources.catalog_xslt;
         // The XSLT's [Artist] placeholder is filled in before the stylesheet is saved to disk,
         // since the transform loads it from the catalog folder.
         xslt = xslt.Replace("[Artist]", classicalMode ? "Composer" : "Artist");
         CopyUtility.CopyStringToFolder(_catRoot,xslt,"catalog.xslt",true,Encoding.Default);
         #endregion

         #region Edit Theme stylesheet, and place is catalogue folder

         string css = Properties.Resources.catalog_css;

         // Each flag picks the literal that replaces a placeholder in the CSS template. Every
         // placeholder must be filled on both branches, otherwise the raw token is left in the
         // written stylesheet.
         if (IncludeCovers)
         {
            css = css.Replace("<leftEdge>", "136px");
         }

         else
         {
            css = css.Replace("<leftEdge>", "6px");
         }

         
         if (IncludeArtistImage)
         {
            css = css.Replace("<artistInfoDisplay>", "inline");
         }

         else
         {
            css = css.Replace("<artistInfoDisplay>", "block");
         }

         if (OneTrackPerLine)
         {
            css = css.Replace("<inline-block>", "block");
            css = css.Replace("<inline-block-2>", "block");
         }

         else
         {
            css = css.Replace("<inline-block>", "inline-block");
            css = css.Replace("<inline-block-2>", "inline");
         }

         // The album-display slots are commented placeholders, so when this case does not apply
         // they stay as harmless CSS comments.
         if (IncludeCovers && !IncludeAlbumInfo && !IncludeTracks) // album covers and track artist only
         {
            css = css.Replace("/*<album-display-inline-1>*/", "display:inline-block; width:184px; vertical-align:bottom; margin:0px;");
            css = css.Replace("/*<album-display-inline-2>*/", "* html .album { display:inline; }  /* for IE 6 */");
            css = css.Replace("/*<album-display-inline-3>*/", "* + html .album { display:inline; }  /* for IE 7 */");
            css = css.Replace("/*<album-display-inline-4>*/", "font-size:12px;");
            css = css.Replace("/*<album-display-inline-5>*/", "display:none;");
            css = css.Replace("/*<album-display-inline-6>*/", "font-size:10px; padding:0; display:none;");
            css = css.Replace("/*<album-display-inline-7>*/", "border-bottom:none;");
            css = css.Replace("/*<album-display-inline-8>*/", "padding:0; margin:4px;");            
         }

         if (jsIndex)
         {
            css = css.Replace("<artistDisplay>", "none");
         }
         else
         {
            css = css.Replace("<artistDisplay>", "block");
         }

         // Full info is shown only when there is no script index and ShorterInfo is off; otherwise
         // the short form and its more link are shown.
         if (!jsIndex && !ShorterInfo)
         {
            css = css.Replace("<lessInfo>", "none");
            css = css.Replace("<moreInfo>", "inline");
            css = css.Replace("<moreLink>", "none");
         }
         else
         {
            css = css.Replace("<lessInfo>", "inline");
            css = css.Replace("<moreInfo>", "none");
            css = css.Replace("<moreLink>", "inline");
         }

         // The chosen theme's files are copied into the catalog folder, overwriting files of the
         // same name.
         CopyUtility.CopyAllFiles(Path.Combine(catalogThemesFolder, theme), _catRoot, true);
         
         // Optional css file name, e.g. 'theme.myfavourite.css'
         DirectoryInfo di = new DirectoryInfo(_catRoot);
         // Listed before catalog.css and print.css are written, so on a freshly cleared folder
         // this finds only the theme's own CSS files.
         FileInfo[] themeCssFile = di.GetFiles("*.css");

         CopyUtility.CopyStringToFolder(_catRoot, css,"catalog.css", true, Encoding.Default);
         CopyUtility.CopyStringToFolder(_catRoot, Properties.Resources.catalog_print,"print.css", true, Encoding.Default);
         #endregion

         #region Copy js dependencies to catalog folder

         // The script files are written only for the script index, which is also the only mode
         // that can be optimised or have its XML and XSLT deleted.
         if (jsIndex)
         {
            CopyUtility.CopyStringToFolder(_catRoot, Properties.Resources.catalog_js,"catalog.js", true, Encoding.Default);
            CopyUtility.CopyStringToFolder(_catRoot, Properties.Resources.jquery_1_6_4_min,"jquery.js", true, Encoding.Default);
            CopyUtility.CopyStringToFolder(_catRoot, Properties.Resources.jquery_hoverIntent_minified,"jquery.hoverIntent.js", true, Encoding.Default);
            CopyUtility.CopyStringToFolder(_catRoot, Properties.Resources.jquery_tinysort_min,"jquery.tinysort.js", true, Encoding.Default);
         }
         #endregion

         LogDebug.WriteLine("Load XSLT");
         XslTransform xsltTransformer = new XslTransform();
         xsltTransformer.Load(Path.Combine(_catRoot, "catalog.xslt"));

         LogDebug.WriteLine("Load XML");
         XPathDocument xPathDoc = new XPathDocument(this.XmlPath);

         StringBuilder sb = new StringBuilder();
         TextWriter tw = new StringWriter(sb);

         LogDebug.WriteLine("Transform");
         xsltTransformer.Transform(xPathDoc, null, tw);
         tw.Close();

         LogDebug.WriteLine("Modify HTML");
         // Undoes one level of entity escaping in the transform output so escaped markup becomes
         // real tags. &amp; is replaced after &lt;, so &amp;lt; ends as the text &lt; and not as
         // <.
         string html = sb.ToString().Replace("&lt;","<").Replace("&gt;",">").Replace("&quot;","\"").Replace("&amp;","&").Replace("&apos;","'");

         // Links to theme.css in the generated page are pointed at the first CSS file found in the
         // theme.
         if (themeCssFile.Length > 0)
         {
            html = html.Replace("theme.css", themeCssFile[0].Name);
         }

         #region Optimise for Web Server

         // Moves each artist's block out of the main page into include/ARTIST.txt, leaving the
         // rest of the page in html.
         if (OptimiseForWeb & jsIndex)
         {
            LogDebug.WriteLine("Optimise HTML");

            try
            {
               StringBuilder shtml = new StringBuilder();
               StringBuilder sArtist = new StringBuilder();

               string lastline = "";
               string artist = "";

               string[] lines = html.Split('\n');

               // Lines between an artistHeader line and the next artistFooter line go to the
               // artist buffer; every other line stays in the main page. lastline always holds the
               // previous main-page line, which is where the artist id is read from.
               foreach (string line in lines)
               {
                  if (line.Contains("<div class=\"artistHeader\">"))
                  {
                     sArtist = new StringBuilder();
                     sArtist.AppendLine(line.Trim().TrimEnd('\r').TrimEnd('\n'));
                     // Take the artist name from the id of the preceding line: <span class="artist" id="ARTISTNAME">
                     int pos1 = lastline.IndexOf("id=\"") + 4;
                     // The id runs from just after id=" to the last quote on that line.
                     int pos2 = lastline.LastIndexOf("\"");
                     artist = lastline.Substring(pos1, pos2 - pos1);
                  }
                  else if (artist != "" && line.Contains("<div class=\"artistFooter\">"))
                  {
                     sArtist.AppendLine(line.Trim().TrimEnd('\r').TrimEnd('\n'));
                     string artistFile = Path.Combine(_incRoot, artist + ".txt");
                     // An artist id that resolves outside the include folder ends the split
                     // through the catch below.
                     if (!IsWithinFolder(_incRoot, artistFile))
                     {
                        throw new IOException("Artist file name is outside the include folder: " + artist);
                     }
                     using (TextWriter sw = new StreamWriter(artistFile, false, System.Text.Encoding.Default))
                     {
                        sw.Write(sArtist.ToString());
                        sw.Close();
                     }
                     artist = "";
                  }
                  else if (artist != "")
                  {
                     // Comment markers are removed from lines inside an artist block, so markup
                     // that was commented out in the page becomes live in the include file.
                     sArtist.AppendLine(line.Replace("<!--", "").Replace("-->", "").Trim().TrimEnd('\r').TrimEnd('\n'));
                  }
                  else
                  {
                     shtml.AppendLine(line.TrimEnd('\r'));
                     lastline = line;
                  }
               }

               // html is replaced only after the whole loop succeeds. On an exception the page is
               // left unsplit, though artist files already written stay on disk.
               html = shtml.ToString();
            }
            catch (Exception ex)
            {
               LogDebug.WriteLine(ex.Message);
            }

            LogDebug.WriteLine("Finished optimise");
         }

         #endregion
      
         #region Display final result and save catalog.html/min.html
         LogDebug.WriteLine("Write html");

         StreamWriter outFile = new System.IO.StreamWriter(Path.Combine(_catRoot, "catalog.html"), false, System.Text.Encoding.Default);
         outFile.Write(html);
         outFile.Close();

         LogDebug.WriteLine("Write minified HTML");

         // The minified copy trims every line and joins them with no separator, so text that
         // spanned two lines is joined with no space between.
         StringBuilder shtmlMinified = new StringBuilder();
         foreach (string line in html.Split('\n'))
         {
            shtmlMinified.Append(line.Trim().TrimEnd('\r'));
         }
         
         StreamWriter outFileMinified = new System.IO.StreamWriter(Path.Combine(_catRoot, "catalog_minified.html"), false, System.Text.Encoding.Default);
         outFileMinified.Write(shtmlMinified.ToString());
         outFileMinified.Close();
         html = "";

         LogDebug.WriteLine("Finished");

         // The XML and XSLT are removed only for the script index and when asked to; the static
         // page is left with its sources.
         if (DeleteXMLandXSLT && jsIndex)
         {
            File.Delete(Path.Combine(_catRoot, "catalog.xslt"));
            File.Delete(Path.Combine(_catRoot,"catalog.xml"));
         }

         // Returns the full path of the readable page, not the minified one.
         return Path.Combine(_catRoot, "catalog.html");
         #endregion  
      }      
      #endregion
      #region IsWithinFolder

      /// <summary>
      /// A separator is appended to the folder before comparing, so a sibling such as covers2 does
      /// not count as inside covers. The check ignores case.
      /// </summary>
      private static bool IsWithinFolder(string folder, string path)
      {
         string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
         return Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
      }
      #endregion
      #region RemoveAccents

      /// <summary>
      /// FormKD splits an accented letter into a base letter plus combining marks. The ASCII
      /// encoder with an empty replacement then drops the marks and any other non-ASCII character.
      /// </summary>
      private string RemoveAccents(string input)
      {
         string normalised = input.Normalize(NormalizationForm.FormKD);
         byte[] bytes = Encoding.GetEncoding(Encoding.ASCII.CodePage, new EncoderReplacementFallback(""), new DecoderReplacementFallback(""))
               .GetBytes(normalised);
         return Encoding.ASCII.GetString(bytes);
      }
      #endregion
      #region SetSharedCatalogFolder

      private void SetSharedCatalogFolder(string rootName)
      {
         // Uses the machine-wide CommonMusic shell folder; a missing key gives null and a missing
         // value gives "", and both fall back to the user's own Music folder.
         var myMusicPath = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders", "CommonMusic", "") ?? "";

         if (myMusicPath.ToString()=="")
         {
            _sharedCatalogParent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic),rootName);
         }
         else
         {
            _sharedCatalogParent = Path.Combine(myMusicPath.ToString(), rootName);
         }

         // Ensure Shared music folder exists
         if (!Directory.Exists(_sharedCatalogParent))
         {
            Directory.CreateDirectory(_sharedCatalogParent);
         }
      }
      #endregion
   }

}
