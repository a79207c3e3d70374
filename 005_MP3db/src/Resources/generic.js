// Helpers shared by every page. The pages run in the WinForms browser, whose host form
// (BrowserForm) is reached through window.external.

// The host's number for the browser showing the page; the page scripts set their own.
var browserNum = 2;

function el(id) {
    return document.getElementById(id);
}

function hasClass(e, c) {
    return (' ' + e.className + ' ').indexOf(' ' + c + ' ') != -1;
}

function addClass(e, c) {
    if (!hasClass(e, c)) e.className = (e.className ? e.className + ' ' : '') + c;
}

function removeClass(e, c) {
    e.className = (' ' + e.className + ' ').replace(' ' + c + ' ', ' ').replace(/^\s+|\s+$/g, '');
}

// Called by the host: sets the content of element id, and its display style when given.
function injectHTML(id, html, display) {
    var e = el(id);
    if (!e) return;
    e.innerHTML = html;
    if (display) e.style.display = display;
}

function viewHTML() {
    return document.documentElement.outerHTML;
}

function cancelEvent() {
    if (window.event) {
        window.event.returnValue = false;
        window.event.cancelBubble = true;
    }
    return false;
}

function ClickLink(a) {
    window.external.ClickLink(a.href);
    return cancelEvent();
}

function ClickLinkExternal(url) {
    window.external.ClickLinkExternal(url);
    return cancelEvent();
}

function clickArtist(e) {
    window.external.GoArtist(e.innerText || e.textContent);
}

function hiliteDiv(e) { addClass(e, 'hilite'); }
function dehiliteDiv(e) { removeClass(e, 'hilite'); }
function imgOver(e) { addClass(e, 'imgFocus'); }
function imgOut(e) { removeClass(e, 'imgFocus'); }
function hiliteTag(e) { addClass(e, 'tagHilite'); }
function dehiliteTag(e) { removeClass(e, 'tagHilite'); }
function showArrow(e) { addClass(e, 'arrow'); }
function hideArrow(e) { removeClass(e, 'arrow'); }

function ScrollTo(pos) {
    var s = el('scroll_area');
    if (s) s.scrollTop = pos;
}

function colourOf(e) {
    if (!e) return 'transparent';
    if (e.currentStyle) return e.currentStyle.backgroundColor;
    return window.getComputedStyle(e, null).backgroundColor;
}

function getBG() { return colourOf(document.body); }
function getBG2() { return colourOf(el('scroll_area')); }

// Large cover shown while the mouse rests on a thumbnail; lowsrc holds the large file.
var coverTimer = null;
function showFullCover(img, delay) {
    cancelFullCover();
    var src = img.getAttribute('lowsrc') || img.src;
    coverTimer = setTimeout(function () {
        var d = el('fullCover');
        if (!d) {
            d = document.createElement('div');
            d.id = 'fullCover';
            d.onclick = cancelFullCover;
            document.body.appendChild(d);
        }
        d.innerHTML = "<img src='" + src + "' />";
        d.style.display = 'block';
    }, delay);
}

function cancelFullCover() {
    if (coverTimer) clearTimeout(coverTimer);
    coverTimer = null;
    var d = el('fullCover');
    if (d) d.style.display = 'none';
}

function showAlbumPopup(artists, title, people, info) {
    var d = el('albumPopup');
    if (!d) {
        d = document.createElement('div');
        d.id = 'albumPopup';
        d.onclick = function () { d.style.display = 'none'; };
        document.body.appendChild(d);
    }
    d.innerHTML = "<div class='popupArtists'>" + artists + "</div><div class='popupTitle'>" + title +
        "</div><div class='popupPeople'>" + people + "</div><div class='popupInfo'>" + info + "</div>";
    d.style.display = 'block';
}

// Reloads the images that the host has just rewritten (covers, reflections).
function reloadImage() {
    var stamp = new Date().getTime();
    for (var i = 0; i < document.images.length; i++) {
        var img = document.images[i];
        img.src = img.src.split('?')[0] + '?' + stamp;
    }
}

// The star images are five 16 pixel stars: the star clicked is read from the click position.
function starClicked() {
    var x = window.event ? window.event.offsetX : 0;
    return Math.floor(x / 16) + 1;
}

function idIn(e) {
    return parseInt(e.id.replace(/\D/g, ''), 10);
}

function setRating(img) {
    window.external.SetRating(idIn(img.parentNode), starClicked(), browserNum, 2);
}

function setAlbumRating(img) {
    window.external.SetRating(0, starClicked(), browserNum, 0);
}

function ToggleTracks(n) {
    var t = el('tracks_' + n);
    var img = el('toggle_' + n);
    if (!t) return;
    var show = t.style.display == 'none';
    t.style.display = show ? 'block' : 'none';
    if (img) img.src = img.src.replace(show ? 'plus.gif' : 'minus.gif', show ? 'minus.gif' : 'plus.gif');
}

// Track tags in a track list: the image id is trackTagN and its alt holds the track id.
function toggleTagTrack(img, n) {
    var on = !hasClass(img, 'tagOn');
    if (on) { removeClass(img, 'tagOff'); addClass(img, 'tagOn'); }
    else { removeClass(img, 'tagOn'); addClass(img, 'tagOff'); }
    window.external.SetTagOnTrack(idIn(img), parseInt(img.alt, 10), on);
}

// Called by the host after it has changed tag n: flips the tag image of the page.
function toggleTagNo(n) {
    var img = el('tag' + n);
    if (!img) return;
    if (hasClass(img, 'tagOn')) { removeClass(img, 'tagOn'); addClass(img, 'tagOff'); }
    else { removeClass(img, 'tagOff'); addClass(img, 'tagOn'); }
}

function flipTag(img) {
    var on = !hasClass(img, 'tagOn');
    if (on) { removeClass(img, 'tagOff'); addClass(img, 'tagOn'); }
    else { removeClass(img, 'tagOn'); addClass(img, 'tagOff'); }
    return on;
}

function hiliteTrack(id) {
    var t = el('track' + id);
    if (t) addClass(t, 'playing');
}

function dehiliteTrack(id, playCount, title) {
    var t = el('track' + id);
    if (!t) return;
    removeClass(t, 'playing');
    var spans = t.getElementsByTagName('span');
    for (var i = 0; i < spans.length; i++) {
        if (hasClass(spans[i], 'playCount')) {
            spans[i].innerHTML = playCount > 0 ? '(' + playCount + ')' : '';
            spans[i].title = title;
        }
    }
}

function wikiClick(a) {
    window.external.WikiPage(a.innerText || a.textContent);
    return cancelEvent();
}

function wikiNav(a) {
    var w = el('wl' + idIn(a));
    if (w) wikiClick(w);
    return cancelEvent();
}

// Picture pane built by the host (ShowImages).
function showPic(img) {
    var f = el('picFocus');
    if (f && !window.picFixed) f.src = img.src;
}

function showPicFix(img) {
    window.picFixed = false;
    showPic(img);
    window.picFixed = true;
}

function imgLoaded(img) {
    img.style.visibility = 'visible';
}

function showTxt(e) {
    var f = el('txtFocus');
    var t = el('txt_' + idIn(e));
    if (f && t && !window.txtFixed) f.innerHTML = t.innerHTML;
}

function showTxtFix(e) {
    window.txtFixed = false;
    showTxt(e);
    window.txtFixed = true;
}

function useImage() {
    var f = el('picFocus');
    if (f) window.external.UseImage(f.src);
    return cancelEvent();
}

function openImage() {
    var f = el('picFocus');
    if (f) window.external.OpenImage(f.src);
    return cancelEvent();
}

window.onerror = function (message, url, line) {
    window.external.scriptErrorHandler(String(message), String(url), String(line));
    return true;
};
