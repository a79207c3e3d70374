// Album page (album.html). Its parts arrive later through injectHTML.
var browserNum = 2;
var albumId = '';

function OnLoad(id, animation) {
    albumId = id;
    window.external.GetAlbumDetail(id, -1, 1);
}

// Album tags: the image id is tagN.
function toggleTag(img, n) {
    window.external.SetTagOnAlbum(idIn(img), albumId, flipTag(img));
}
