// Small cookie helpers for the pages' own settings.
function setCookie(name, value, days) {
    var expires = '';
    if (days) {
        var d = new Date();
        d.setTime(d.getTime() + days * 24 * 60 * 60 * 1000);
        expires = '; expires=' + d.toGMTString();
    }
    document.cookie = name + '=' + escape(value) + expires + '; path=/';
}

function getCookie(name) {
    var parts = document.cookie.split(';');
    for (var i = 0; i < parts.length; i++) {
        var p = parts[i].replace(/^\s+/, '');
        if (p.indexOf(name + '=') == 0) return unescape(p.substring(name.length + 1));
    }
    return null;
}
