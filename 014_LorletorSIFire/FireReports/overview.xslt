<?xml version="1.0" encoding="utf-8"?>
<!-- Overview report of a fire site (FireReport, type Overview): the site, its panels, loops and zones, from a FireReportData document. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes" />
  <xsl:param name="onlypanel" select="''" />
  <xsl:param name="onlyloopno" select="''" />
  <xsl:param name="onlyzoneno" select="''" />
  <xsl:param name="showloopdetails" select="'true'" />
  <xsl:param name="showzonegroups" select="'false'" />
  <xsl:variable name="root" select="/FireReportData" />

  <xsl:template match="/FireReportData">
    <html>
      <head>
        <title><xsl:value-of select="ReportName" /></title>
        <style>
          body { font-family: Arial, sans-serif; font-size: 10pt; }
          table { border-collapse: collapse; margin-bottom: 12px; }
          th, td { border: 1px solid #999; padding: 2px 6px; text-align: left; }
          th { background: #ddd; }
        </style>
      </head>
      <body>
        <xsl:if test="ReportLogo != ''"><img src="{ReportLogo}" alt="" /></xsl:if>
        <h1><xsl:value-of select="ReportName" /></h1>
        <p>Generated on <xsl:value-of select="GeneratedOn" /></p>
        <xsl:apply-templates select="Site" />
      </body>
    </html>
  </xsl:template>

  <xsl:template match="Site">
    <h2>Site</h2>
    <table>
      <tr><th>Name</th><td><xsl:value-of select="Name" /></td></tr>
      <tr><th>Address</th><td><xsl:value-of select="Address1" /><br /><xsl:value-of select="Address2" /><br /><xsl:value-of select="Address3" /></td></tr>
      <tr><th>Post code</th><td><xsl:value-of select="PostCode" /></td></tr>
      <tr><th>Country</th><td><xsl:value-of select="Country" /></td></tr>
      <tr><th>Telephone</th><td><xsl:value-of select="Telephone" /></td></tr>
      <tr><th>Fax</th><td><xsl:value-of select="Fax" /></td></tr>
      <tr><th>Email</th><td><xsl:value-of select="Email" /></td></tr>
      <tr><th>Comments</th><td><xsl:value-of select="CommentsReport" /></td></tr>
    </table>
    <xsl:apply-templates select="Panels/FirePanel[$onlypanel = '' or Address = $onlypanel]" />
  </xsl:template>

  <xsl:template match="FirePanel">
    <xsl:variable name="type" select="TypeID" />
    <xsl:variable name="base" select="ZoneBaseAddress" />
    <h2>Panel <xsl:value-of select="Address" />: <xsl:value-of select="Text" /></h2>
    <table>
      <tr><th>Type</th><td><xsl:value-of select="$root/Panels/IDText[ID = $type]/Text" /></td></tr>
      <tr><th>Loops</th><td><xsl:value-of select="count(Loops/FireLoop)" /></td></tr>
      <tr><th>Zone base address</th><td><xsl:value-of select="$base" /></td></tr>
    </table>
    <h3>Zones</h3>
    <table>
      <tr><th>Zone</th><th>Text</th></tr>
      <xsl:for-each select="Zones/FireZone[$onlyzoneno = '' or ($base + Number - 1) = $onlyzoneno]">
        <tr><td><xsl:value-of select="$base + Number - 1" /></td><td><xsl:value-of select="Text" /></td></tr>
      </xsl:for-each>
    </table>
    <xsl:if test="$showzonegroups = 'true'">
      <h3>Zone groups</h3>
      <table>
        <tr><th>Zone group</th><th>Entries</th></tr>
        <xsl:for-each select="ZoneGroups/Groups/FireZoneGroup">
          <tr><td><xsl:value-of select="Number" /></td><td><xsl:value-of select="count(Allocated/AllocatedEntry)" /></td></tr>
        </xsl:for-each>
      </table>
    </xsl:if>
    <xsl:if test="$showloopdetails = 'true'">
      <xsl:for-each select="Loops/FireLoop[$onlyloopno = '' or Number = $onlyloopno]">
        <h3>Loop <xsl:value-of select="Number" /></h3>
        <table>
          <tr><th>Address</th><th>Type</th><th>Zone</th><th>Text</th></tr>
          <xsl:for-each select="Devices/FireDevice[$onlyzoneno = '' or ($base + ZoneNumber - 1) = $onlyzoneno]">
            <xsl:variable name="dt" select="TypeID" />
            <tr>
              <td><xsl:value-of select="Address" /></td>
              <td><xsl:value-of select="$root/Devices/DeviceType[PanelType = $type and Type = $dt]/Name" /></td>
              <td><xsl:value-of select="$base + ZoneNumber - 1" /></td>
              <td><xsl:value-of select="Text" /></td>
            </tr>
          </xsl:for-each>
        </table>
      </xsl:for-each>
    </xsl:if>
  </xsl:template>
</xsl:stylesheet>
