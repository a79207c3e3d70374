// Album browser page (albums.html, written from skel.html).
var browserNum = 1;
var page = {};

// The host fills in the arguments in this order (HTMLGenerator.GenerateHTML).
function OnLoad(initSize, groupBy, sortBy, albumSortBy, filtered, cloudExpand, animation,
    groupReverse, albumReverse, theme, loaded, albumsInSet) {
    page = {
        initSize: initSize, groupBy: groupBy, sortBy: sortBy, albumSortBy: albumSortBy,
        filtered: filtered, cloudExpand: cloudExpand, animation: animation,
        groupReverse: groupReverse, albumReverse: albumReverse, theme: theme,
        albumsInSet: albumsInSet, moreSets: true
    };
    var s = el('scroll_area');
    if (s) s.onscroll = NextSetOnScroll;
}

// With all albums on one page the host hands out further blocks as the list is scrolled.
function NextSetOnScroll() {
    var s = el('scroll_area');
    if (!page.moreSets || s.scrollTop + s.clientHeight < s.scrollHeight - 50) return;
    var html = window.external.GetNextSet();
    if (html) el('albums').insertAdjacentHTML('beforeEnd', html);
    else page.moreSets = false;
}

// Sort buttons: the number is the button, the value sent is the host's album sort code.
var sortCodes = { 0: '0', 1: '1', 2: '2', 3: '8', 4: '4', 8: '5', 9: '9' };
function PickSort(n) {
    window.external.Go('ALBUMS', '', '', sortCodes[n]);
}

function ShowSet(n) {
    window.external.GetSet(n);
}

function toggleGroup(header, unused) {
    var id = idIn(header);
    var content = el('groupContent_' + id);
    var group = el('group_' + id);
    if (!content) return;
    if (content.style.display == 'block') {
        content.style.display = 'none';
        if (group) group.className = 'group';
        window.external.CollapseGroup(id);
    } else {
        content.innerHTML = window.external.ExpandGroup(id);
        content.style.display = 'block';
        if (group) group.className = 'groupDisplayed';
    }
}

// Called by the host for a group header picked outside the page.
function DoToggleGroup(n) {
    var h = el('groupHeader_' + n);
    if (h) toggleGroup(h, 0);
}

// Called by the host after a re-sort of an expanded group.
function ChangeGroupContent(grpId, content) {
    injectHTML('groupContent_' + grpId, content);
}

function ToggleOther() {
    var inner = el('otherArtistsInner');
    var link = el('otherArtistsInnerLink');
    var show = inner.style.display == 'none';
    inner.style.display = show ? 'block' : 'none';
    if (link) link.style.display = show ? 'none' : 'inline';
    return cancelEvent();
}

// Called by the host when ratings are switched off.
function NoRatings() {
    addClass(document.body, 'noRatings');
}
