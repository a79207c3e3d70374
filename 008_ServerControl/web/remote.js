var npTrack = -1;
var page = '';

function esc(s) {
    return String(s).replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/>/g, '&gt;').replace(/'/g, '&#39;').replace(/"/g, '&quot;');
}

function get(url, done) {
    var x = new XMLHttpRequest();
    x.open('GET', url);
    x.onload = function () {
        if (x.status == 200) done(x.responseText);
        else show('dialog', '<p class="error">' + esc(x.responseText) + '</p>');
    };
    x.send();
}

function post(cmd) {
    var x = new XMLHttpRequest();
    x.open('POST', '/' + cmd);
    x.setRequestHeader('Content-Type', 'text/plain');
    x.onload = refresh;
    x.send('');
}

function show(id, text) {
    document.getElementById(id).innerHTML = text;
}

function html(url) {
    page = url;
    show('dialog', '');
    get('/' + url, function (t) { show('view', t); });
}

function nowPlaying() {
    page = 'np';
    npTrack = -1;
    show('dialog', '');
    show('view', '<div id="np"></div><div id="npalbum"></div>');
    refresh();
}

function refresh() {
    if (page != 'np') return;
    get('/GetNPHTMLRefresh?tid=' + npTrack, function (t) {
        if (t == '') return;
        show('np', t);
        npTrack = parseInt(document.querySelector('#np .np').getAttribute('data-tid'));
        get('/GetNPAlbumRefresh?aid=&tid=0', function (a) { show('npalbum', a); });
    });
}

function albums(set) {
    page = 'albums';
    get('/GetSet?setno=' + set, function (t) {
        var list = JSON.parse(t);
        var h = '<select onchange="albumOrder(this.value)"><option value="">Order…</option><option>Artist</option><option>AlbumName</option>' +
            '<option>Year</option><option>Added</option><option>AlbumScore</option><option>Plays</option></select> ' +
            '<select onchange="category(this.value)"><option value="">Category…</option><option value="M">All</option><option value="C">Classical</option><option value="N">Not classical</option></select><ul class="albums">';
        list.forEach(function (a) {
            h += '<li data-id="' + esc(a.Id) + '" onclick="showAlbum(this.dataset.id)">' + esc(a.Name) + ' <span class="by">' + esc(a.Artists) + '</span></li>';
        });
        h += '</ul>';
        if (list.length == 100) h += '<button onclick="albums(' + (set + 1) + ')">More</button>';
        show('view', h);
    });
}

function albumOrder(order) {
    get('/SelectAlbumOrder?aorder=' + encodeURIComponent(order), function () { albums(0); });
}

function category(cat) {
    var x = new XMLHttpRequest();
    x.open('POST', '/SelectBrowseCategory?bcat=' + cat);
    x.setRequestHeader('Content-Type', 'text/plain');
    x.onload = function () { albums(0); };
    x.send('');
}

function artists() {
    page = 'artists';
    get('/BrowseArtists', function (t) {
        var h = '<select onchange="artistOrder(this.value)"><option value="">Order…</option><option value="name">Name</option><option value="count">Albums</option></select><ul>';
        var letter = '';
        JSON.parse(t).forEach(function (a) {
            if (a.Letter != letter) h += '<li class="group">' + esc(letter = a.Letter) + '</li>';
            h += '<li data-id="' + esc(a.Key) + '" onclick="showArtist(this.dataset.id)">' + esc(a.Name) + ' <span class="count">(' + a.Count + ')</span></li>';
        });
        show('view', h + '</ul>');
    });
}

function artistOrder(order) {
    get('/SelectArtistOrder?aorder=' + order, function () { artists(); });
}

function showArtist(id) { html('GetArtist?aid=' + encodeURIComponent(id)); }
function showAlbum(id) { html('GetAlbumHTML?aid=' + encodeURIComponent(id)); }

function choose(url) {
    get('/' + url, function (t) { show('dialog', t); });
}

function clickAlbum(id) { choose('ClickedAlbum?aid=' + encodeURIComponent(id)); }
function clickTrack(id) { choose('ClickTrack?tid=' + id); }
function clickGroup(aid, gid) { choose('ClickGroup?aid=' + encodeURIComponent(aid) + '&gid=' + encodeURIComponent(gid)); }
function confirmAdd(btn) { choose('ConfirmAdd?btn=' + btn); }
function addTrack(id) { choose('AddTrack?tid=' + id); }
function setRating(rtype, star) { get('/SetRating?rtype=' + rtype + '&star=' + star, function (t) { show('np', t); }); }

function playTag(id) { post('PlayTag?tagid=' + encodeURIComponent(id)); show('dialog', 'Playing ' + esc(id.substring(2))); }
function playGenre(id) { post('PlayGenre?gid=' + encodeURIComponent(id)); show('dialog', 'Playing ' + esc(id.substring(2))); }

function searchForm() {
    page = 'search';
    show('view', '<input id="txt" onkeydown="if (event.keyCode == 13) search()"> <button onclick="search()">Search</button><div id="found"></div>');
}

function search() {
    get('/DoSearch?txt=' + encodeURIComponent(document.getElementById('txt').value) + '&set=0', function (t) { show('found', t); });
}

function trackSet(set) {
    get('/GetTrackSet?set=' + set, function (t) { show('view', t); });
}

function players() {
    page = 'players';
    get('/GetSettings', function (s) {
        var current = JSON.parse(s).PlayerName;
        get('/GetPlayers', function (t) {
            var h = '<ul>';
            JSON.parse(t).forEach(function (p) {
                h += '<li class="' + (p.Name == current ? 'playing' : '') + '" data-name="' + esc(p.Name) + '" onclick="selectPlayer(this.dataset.name)">' + esc(p.Name) + ' <span class="by">' + esc(p.Type) + '</span></li>';
            });
            show('view', h + '</ul>');
        });
    });
}

function selectPlayer(name) {
    var x = new XMLHttpRequest();
    x.open('POST', '/SelectPlayer?pname=' + encodeURIComponent(name));
    x.setRequestHeader('Content-Type', 'text/plain');
    x.onload = players;
    x.send('');
}

setInterval(refresh, 3000);
nowPlaying();
