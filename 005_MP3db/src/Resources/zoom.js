// Picture zoom for the picture pane (ShowImages).
function widthOf2(img) {
    var area = document.getElementById('scroll_area');
    var max = area ? area.clientWidth - 30 : img.width;
    return (img.width > max ? max : img.width) + 'px';
}

// swapZoom(img, areaId) shows img full size over the page; swapZoom() closes it.
function swapZoom(img, areaId) {
    var bg = document.getElementById('zoomImageBackground');
    var zoom = document.getElementById('zoomImage');
    if (!bg || !zoom) return;
    if (img) {
        zoom.src = img.src;
        bg.style.display = 'block';
    } else {
        bg.style.display = 'none';
    }
}
