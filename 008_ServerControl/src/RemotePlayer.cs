/*
 * Declares the event-handler signature, which takes a sender object and a PlayerEventArgs, for
 * raising player events.
 */
using MP3db;
using System.CodeDom;
using System.Collections.Concurrent;
using System.Drawing;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.ServiceModel;
using System.Security.Principal;
using Color = System.Drawing.Color;

namespace ServerControl
{
    public delegate void RemotePlayerEventHandler(object sender, PlayerEventArgs e);

}
