// Filtered track list (written as album.html from filteredTracks.html).
var browserNum = 2;

function OnLoad(animation) {
}
