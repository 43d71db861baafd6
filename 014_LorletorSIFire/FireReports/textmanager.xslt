<?xml version="1.0" encoding="utf-8"?>
<!-- Text Manager report of a fire site (DlgTextManager, Report): the grid's column headers and one row per listed device, from a TextReportData document. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes" />

  <xsl:template match="/TextReportData">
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
        <table>
          <tr><xsl:for-each select="Columns/string"><th><xsl:value-of select="." /></th></xsl:for-each></tr>
          <xsl:for-each select="Contents/Strings">
            <tr><xsl:for-each select="string"><td><xsl:value-of select="." /></td></xsl:for-each></tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
