// Hierarchy tree (tree.html). The host builds the nodes: li id i_N, a caret (class dot)
// when the node has children, the text in span.label and an empty ul for the children.

// Called by the host: fills the root ("ROOT") or the children of node N.
function FillNode(id, html) {
    var ul = id == 'ROOT' ? el('tree') : childList(el('i_' + id));
    if (!ul) return;
    ul.innerHTML = html;
    ul.style.display = 'block';
}

function childList(li) {
    if (!li) return null;
    var uls = li.getElementsByTagName('ul');
    return uls.length > 0 ? uls[0] : null;
}

// Called by the host with the tree title and the sort mode (0 A-Z, 1 Z-A, 2 count).
function SetHeader(text, sortBy) {
    injectHTML('treeTitle', text);
    for (var i = 0; i <= 2; i++) {
        var s = el('sort_' + i);
        if (s) s.className = i == sortBy ? 'treeSort selected' : 'treeSort';
    }
}

function SetTheme(theme) {
    document.body.className = theme;
}

// Called by the host with the ids of the selected nodes.
function hiliteNodes() {
    var labels = el('tree').getElementsByTagName('span');
    for (var i = 0; i < labels.length; i++) removeClass(labels[i], 'selected');
    for (var j = 0; j < arguments.length; j++) {
        var li = el('i_' + arguments[j]);
        if (li) addClass(li.getElementsByTagName('span')[0], 'selected');
    }
}

document.onclick = function (e) {
    var t = e ? e.target : window.event.srcElement;
    var li = t;
    while (li && !(li.nodeName == 'LI' && li.id && li.id.indexOf('i_') == 0)) li = li.parentNode;
    if (!li) return;
    var id = parseInt(li.id.substring(2), 10);
    if (hasClass(t, 'dot')) {
        var ul = childList(li);
        if (ul && ul.innerHTML.replace(/<!--SUBTREE-->/, '').replace(/\s+/g, '') != '') {
            ul.style.display = ul.style.display == 'none' ? 'block' : 'none';
        } else {
            window.external.expandNode(id);
        }
    } else {
        var spans = el('tree').getElementsByTagName('span');
        for (var i = 0; i < spans.length; i++) removeClass(spans[i], 'selected');
        addClass(li.getElementsByTagName('span')[0], 'selected');
        window.external.selectNode(id);
    }
};
