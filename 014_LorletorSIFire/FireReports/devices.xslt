<?xml version="1.0" encoding="utf-8"?>
<!-- Device report of a fire site (FireReport, type Device): every device with its inputs and outputs, from a FireReportData document. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes" />
  <xsl:param name="onlypanel" select="''" />
  <xsl:param name="onlyloopno" select="''" />
  <xsl:param name="onlyzoneno" select="''" />
  <xsl:param name="onlydevicetype" select="''" />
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
        <h1><xsl:value-of select="ReportName" /> - <xsl:value-of select="Site/Name" /></h1>
        <p>Generated on <xsl:value-of select="GeneratedOn" /></p>
        <table>
          <tr><th>Panel</th><th>Loop</th><th>Address</th><th>Type</th><th>Zone</th><th>Text</th><th>Inputs</th><th>Outputs</th></tr>
          <xsl:for-each select="Site/Panels/FirePanel[$onlypanel = '' or Address = $onlypanel]">
            <xsl:variable name="panel" select="." />
            <xsl:for-each select="Loops/FireLoop[$onlyloopno = '' or Number = $onlyloopno]/Devices/FireDevice[($onlydevicetype = '' or TypeID = $onlydevicetype) and ($onlyzoneno = '' or ($panel/ZoneBaseAddress + ZoneNumber - 1) = $onlyzoneno)]">
              <xsl:variable name="dt" select="TypeID" />
              <tr>
                <td><xsl:value-of select="$panel/Address" /></td>
                <td><xsl:value-of select="../../Number" /></td>
                <td><xsl:value-of select="Address" /></td>
                <td><xsl:value-of select="$root/Devices/DeviceType[PanelType = $panel/TypeID and Type = $dt]/Name" /></td>
                <td><xsl:value-of select="$panel/ZoneBaseAddress + ZoneNumber - 1" /></td>
                <td><xsl:value-of select="Text" /></td>
                <td>
                  <xsl:for-each select="Inputs/FireInput">
                    <xsl:variable name="trig" select="Trigger" />
                    <xsl:value-of select="$root/InputTriggers/InputType[PanelTypeID = $panel/TypeID and DeviceTypeID = $dt and InputTypeID = $trig]/Text" /><br />
                  </xsl:for-each>
                </td>
                <td>
                  <xsl:for-each select="Outputs/FireOutput/Stages/FireOutputStage">
                    <xsl:variable name="trig" select="Trigger" />
                    <xsl:value-of select="$root/OutputTriggers/IDText[ID = $trig]/Text" /><br />
                  </xsl:for-each>
                </td>
              </tr>
            </xsl:for-each>
          </xsl:for-each>
        </table>
        <xsl:if test="Repeaters/RepeaterConfig">
          <h2>Repeaters</h2>
          <xsl:for-each select="Repeaters/RepeaterConfig">
            <h3><xsl:value-of select="TypeName" /></h3>
            <table>
              <tr><th>Output</th><th>Source</th><th>Input</th><th>Logic</th></tr>
              <xsl:for-each select="Rules/Rule">
                <tr><td><xsl:value-of select="Output" /></td><td><xsl:value-of select="Source" /></td><td><xsl:value-of select="InputType" /></td><td><xsl:value-of select="Logic" /></td></tr>
              </xsl:for-each>
            </table>
          </xsl:for-each>
        </xsl:if>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
