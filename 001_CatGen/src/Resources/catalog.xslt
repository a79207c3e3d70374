<?xml version="1.0" encoding="utf-8"?>
<!--
  Turns catalog.xml into catalog.html:
  <catalog title="">
    <artist name="" image=""><info/>
      <album name="" year="" rating="" cover=""><info/>
        <track number="" name="" duration="" rating=""/>
  Each artist is written as the line <span class="artist" id="NAME">, then its artistHeader line,
  its albums, and its artistFooter line, which is what the web optimisation splits into include files.
-->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="no" encoding="utf-8"/>

  <xsl:template match="/catalog">
    <html>
      <head>
        <title><xsl:value-of select="@title"/></title>
        <link rel="stylesheet" type="text/css" href="catalog.css"/>
        <link rel="stylesheet" type="text/css" href="theme.css"/>
        <link rel="stylesheet" type="text/css" href="print.css" media="print"/>
        <script type="text/javascript" src="jquery.js"></script>
        <script type="text/javascript" src="jquery.hoverIntent.js"></script>
        <script type="text/javascript" src="jquery.tinysort.js"></script>
        <script type="text/javascript" src="catalog.js"></script>
      </head>
      <body>
        <h1 class="title"><xsl:value-of select="@title"/></h1>
        <div id="index">
          <div class="indexHeading">[Artist]</div>
          <ul id="artistIndex">
            <xsl:for-each select="artist">
              <li><a href="#{@name}"><xsl:value-of select="@name"/></a></li>
            </xsl:for-each>
          </ul>
        </div>
        <div id="catalog">
          <xsl:text>&#10;</xsl:text>
          <xsl:apply-templates select="artist"/>
        </div>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="artist">
    <span class="artist" id="{@name}"><xsl:text>&#10;</xsl:text>
      <div class="artistHeader">
        <xsl:if test="@image">
          <img class="artistImage" src="{@image}" alt=""/>
        </xsl:if>
        <span class="artistName"><xsl:value-of select="@name"/></span>
        <xsl:if test="info">
          <div class="artistInfo"><xsl:call-template name="info"/></div>
        </xsl:if>
      </div><xsl:text>&#10;</xsl:text>
      <div class="artistBody"><xsl:text>&#10;</xsl:text>
        <xsl:apply-templates select="album"/>
      </div><xsl:text>&#10;</xsl:text>
      <div class="artistFooter"></div><xsl:text>&#10;</xsl:text>
    </span><xsl:text>&#10;</xsl:text>
  </xsl:template>

  <xsl:template match="album">
    <div class="album">
      <xsl:if test="@cover">
        <img class="cover" src="{@cover}" alt=""/>
      </xsl:if>
      <div class="albumDetails">
        <div class="albumTitle">
          <xsl:value-of select="@name"/>
          <xsl:if test="@year"><span class="year"> (<xsl:value-of select="@year"/>)</span></xsl:if>
          <xsl:if test="@rating"><xsl:text> </xsl:text><xsl:call-template name="stars"/></xsl:if>
        </div>
        <xsl:if test="info">
          <div class="albumInfo"><xsl:call-template name="info"/></div>
        </xsl:if>
        <xsl:if test="track">
          <div class="tracks">
            <xsl:for-each select="track">
              <span class="track">
                <span class="trackNumber"><xsl:value-of select="@number"/>. </span>
                <span class="trackName"><xsl:value-of select="@name"/></span>
                <xsl:if test="@duration"><span class="trackTime"><xsl:text> </xsl:text><xsl:value-of select="@duration"/></span></xsl:if>
                <xsl:if test="@rating"><xsl:text> </xsl:text><xsl:call-template name="stars"/></xsl:if>
              </span>
              <xsl:text> </xsl:text>
            </xsl:for-each>
          </div>
        </xsl:if>
      </div>
    </div><xsl:text>&#10;</xsl:text>
  </xsl:template>

  <!-- Info text: the first 200 characters with a "more" link, or all of it (the stylesheet shows one). -->
  <xsl:template name="info">
    <span class="lessInfo"><xsl:value-of select="substring(info, 1, 200)"/></span>
    <a class="moreLink" href="#" onclick="this.style.display='none';this.previousSibling.style.display='none';this.nextSibling.style.display='inline';return false;"> ... more</a>
    <span class="moreInfo"><xsl:value-of select="info"/></span>
  </xsl:template>

  <!-- Rating in percent as up to five stars. -->
  <xsl:template name="stars">
    <span class="rating" title="{@rating}%">
      <xsl:value-of select="substring('*****', 1, round(@rating div 20))"/>
    </span>
  </xsl:template>
</xsl:stylesheet>
