/*
 * Declares the WCF REST contract for a web app. GET routes return their response bodies as
 * streams, and WebInvoke routes carry out actions and return no body. The routes cover static
 * files at three path depths, browsing artists and albums, now-playing views, numbered result
 * sets, tags, genres, ratings and playback control. Each query-string placeholder binds by name to
 * the parameter of the same name, and the framework converts integer parameters from the query
 * text.
 */
using System;
using System.ServiceModel;
using System.IO;
using System.ServiceModel.Web;

namespace ServerControl
{
    [ServiceContract]
    public interface IWebAppContract
    {
        /// <summary>
        /// The root path has no resource or extension, so it needs a route of its own apart from
        /// the file templates below.
        /// </summary>
        [OperationContract, WebGet(UriTemplate = "/")]
        Stream DefaultLoc();

        /// <summary>
        /// The literal dot splits the last segment, so a request for /styles.css binds resource to
        /// "styles" and extension to "css".
        /// </summary>
        [OperationContract, WebGet(UriTemplate = "/{resource}.{extension}")]
        Stream Files(String resource, String extension);

        /// <summary>
        /// Matches one directory level: /img/logo.png binds path to "img", resource to "logo" and
        /// extension to "png".
        /// </summary>
        [OperationContract, WebGet(UriTemplate = "/{path}/{resource}.{extension}")]
        Stream Links(String path, String resource, String extension);

        /// <summary>
        /// Matches two directory levels; a file path deeper than this matches none of the file
        /// templates.
        /// </summary>
        [OperationContract, WebGet(UriTemplate = "/{path1}/{path2}/{resource}.{extension}")]
        Stream Links2(String path1, String path2, String resource, String extension);

        /// <summary>
        /// These literal segments contain no dot, so they do not collide with the file templates
        /// above.
        /// </summary>
        [OperationContract, WebGet(UriTemplate = "/GetSettings")]
        Stream GetSettings();

        [OperationContract, WebGet(UriTemplate = "/GetPlayers")]
        Stream GetPlayers();

        [OperationContract, WebGet(UriTemplate = "/BrowseArtists")]
        Stream BrowseArtists();

        [OperationContract, WebGet(UriTemplate = "/BrowseAlbums")]
        Stream BrowseAlbums();

        [OperationContract, WebGet(UriTemplate = "/SelectAlbumOrder?aorder={aorder}")]
        Stream SelectAlbumOrder(string aorder);

        [OperationContract, WebGet(UriTemplate = "/ClickedAlbum?aid={albumID}")]
        Stream ClickedAlbum(string albumID);

        [OperationContract, WebGet(UriTemplate = "/GetAlbumHTML?aid={albumID}")]
        Stream GetAlbumHTML(string albumID);

        [OperationContract, WebGet(UriTemplate = "/ConfirmAdd?btn={btnID}")]
        Stream ConfirmAdd(string btnID);

        /// <summary>
        /// trackDatabaseID is declared Int32, so the framework must convert the query text to an
        /// integer before this method runs.
        /// </summary>
        [OperationContract, WebGet(UriTemplate = "/ClickTrack?tid={trackDatabaseID}")]
        Stream ClickTrack(Int32 trackDatabaseID);

        [OperationContract, WebGet(UriTemplate = "/ClickGroup?aid={albumID}&gid={groupID}")]
        Stream ClickGroup(string albumID, string groupID);

        [OperationContract, WebGet(UriTemplate = "/Wiz")]
        Stream Wiz();

        [OperationContract, WebGet(UriTemplate = "/GetArtist?aid={artistID}")]
        Stream GetArtist(string artistID);

        [OperationContract, WebGet(UriTemplate = "/SelectArtistOrder?aorder={aorder}")]
        Stream SelectArtistOrder(string aorder);

        [OperationContract, WebGet(UriTemplate = "/GetNPHTML")]
        Stream GetNPHTML();

        [OperationContract, WebGet(UriTemplate = "/GetNPHTMLRefresh?tid={trackID}")]
        Stream GetNPHTMLRefresh(int trackID);

        [OperationContract, WebGet(UriTemplate = "/GetNPAlbumRefresh?aid={albumID}&tid={trackID}")]
        Stream GetNPAlbumRefresh(string albumID, int trackID);

        /// <summary>
        /// Both values come from the query string, and SetNo must convert to an int.
        /// </summary>
        [OperationContract, WebGet(UriTemplate = "/DoSearch?txt={txt}&set={SetNo}")]
        Stream DoSearch(string txt, int SetNo);

        [OperationContract, WebGet(UriTemplate = "/GetTrackSet?set={SetNo}")]
        Stream GetTrackSet(int SetNo);

        [OperationContract, WebGet(UriTemplate = "/GetSet?setno={setno}")]
        Stream GetSet(int setno);

        [OperationContract, WebGet(UriTemplate = "/GetTagsHTML")]
        Stream GetTagsHTML();

        [OperationContract, WebGet(UriTemplate = "/GetGenresHTML")]
        Stream GetGenresHTML();

        /// <summary>
        /// WebInvoke without a Method defaults to POST, so a plain browser GET to this route does
        /// not match it.
        /// </summary>
        [OperationContract, WebInvoke(UriTemplate = "/PlayTag?tagid={tagid}")]
        void PlayTag(string tagid);

        [OperationContract, WebInvoke(UriTemplate = "/PlayGenre?gid={gid}")]
        void PlayGenre(string gid);

        /// <summary>
        /// Both the rating type and the star number are integers taken from the query.
        /// </summary>
        [OperationContract, WebGet(UriTemplate = "/SetRating?rtype={rtype}&star={starNum}")]
        Stream SetRating(int rtype, int starNum);

        [OperationContract, WebGet(UriTemplate = "/AddTrack?tid={trackDatabaseID}")]
        Stream AddTrack(Int32 trackDatabaseID);

        [OperationContract, WebInvoke(UriTemplate = "/SelectBrowseCategory?bcat={bcat}")]
        void SelectBrowseCategory(string bcat);

        /// <summary>
        /// These transport and volume actions take no parameters and return no body; like the other
        /// WebInvoke routes, they answer POST.
        /// </summary>
        [OperationContract, WebInvoke(UriTemplate = "/PrevTrack")]
        void PrevTrack();

        [OperationContract, WebInvoke(UriTemplate = "/NextTrack")]
        void NextTrack();

        [OperationContract, WebInvoke(UriTemplate = "/Play")]
        void Play();

        [OperationContract, WebInvoke(UriTemplate = "/Pause")]
        void Pause();

        [OperationContract, WebInvoke(UriTemplate = "/SkipBack")]
        void SkipBack();

        [OperationContract, WebInvoke(UriTemplate = "/SkipFwd")]
        void SkipFwd();

        [OperationContract, WebInvoke(UriTemplate = "/VolumeUp")]
        void VolumeUp();

        [OperationContract, WebInvoke(UriTemplate = "/VolumeDown")]
        void VolumeDown();

        /// <summary>
        /// The player name is read from the pname query parameter.
        /// </summary>
        [OperationContract, WebInvoke(UriTemplate = "/SelectPlayer?pname={pname}")]
        void SelectPlayer(string pname);
    }
}
