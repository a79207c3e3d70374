// Track page (np.html, written from track.html).
var browserNum = 4;
var albumId = '';
var trackId = 0;

function OnLoad(album, track, animation, nowPlaying) {
    albumId = album;
    trackId = track;
    window.external.GetAlbumDetail(album, track, 1);
}

// Track tags: the image id is tagN.
function toggleTag(img, n) {
    window.external.SetTagOnTrack(idIn(img), trackId, flipTag(img));
}

// Called by the host while the track plays.
function ShowTimeLine(text, pos, length, percent) {
    var bar = el('timelineBar');
    if (bar) bar.style.width = percent + '%';
    injectHTML('timelineText', text);
}

function ClickTimeLine() {
    var t = el('timeline');
    var x = window.event ? window.event.offsetX : 0;
    window.external.ClickTimeLine(100.0 * x / t.clientWidth);
}
