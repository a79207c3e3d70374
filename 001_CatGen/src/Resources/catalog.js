// Catalog index: sorts the artist index, opens or closes an artist's albums from the index or the
// artist's header, and, when the page was optimised for a web server, loads an artist's albums from
// include/<artist>.txt the first time they are opened.
$(function () {
    tinysort('#artistIndex>li');

    function open(name) {
        var artist = $(document.getElementById(name));
        if (artist.children('.artistHeader').length === 0) {
            artist.load('include/' + encodeURIComponent(name) + '.txt', function () {
                artist.children('.artistBody').show();
            });
        } else {
            artist.children('.artistBody').show();
        }
    }

    $('#artistIndex a').click(function () {
        open($(this).text());
    });

    $(document).on('click', '.artistHeader', function (e) {
        if (!$(e.target).is('.moreLink'))
            $(this).siblings('.artistBody').toggle();
    });

    $(document).hoverIntent(function () {
        $(this).addClass('hover');
    }, function () {
        $(this).removeClass('hover');
    }, '.album');
});
