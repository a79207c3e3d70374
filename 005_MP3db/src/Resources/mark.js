// Marks text in a part of the page: doMark("#id", text, className, separateWords).
// A '+' in text stands for a space; with separateWords each word is marked on its own.
function doMark(selector, text, className, separateWords) {
    var root = document.getElementById(selector.replace(/^#/, ''));
    if (!root || !text) return;
    var words = separateWords ? text.split(/\s+/) : [text];
    for (var i = 0; i < words.length; i++) {
        var w = words[i].replace(/\+/g, ' ');
        if (w.length > 0) markText(root, w.toLowerCase(), className);
    }
}

function markText(node, word, className) {
    if (node.nodeType == 3) {
        var at = node.nodeValue.toLowerCase().indexOf(word);
        while (at != -1) {
            var hit = node.splitText(at);
            node = hit.splitText(word.length);
            var span = document.createElement('span');
            span.className = className;
            hit.parentNode.replaceChild(span, hit);
            span.appendChild(hit);
            at = node.nodeValue.toLowerCase().indexOf(word);
        }
        return;
    }
    if (node.nodeType != 1 || node.className == className || /^(script|style)$/i.test(node.nodeName)) return;
    for (var i = node.childNodes.length - 1; i >= 0; i--) {
        markText(node.childNodes[i], word, className);
    }
}
