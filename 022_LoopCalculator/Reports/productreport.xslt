<?xml version="1.0" encoding="utf-8"?>
<!-- Product report of the Loop Calculator: turns a ProductData document (the quote) into an HTML page. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes" />
  <xsl:param name="ReportTitle" select="'Product Report'" />

  <xsl:template match="/ProductData">
    <html>
      <head>
        <title><xsl:value-of select="$ReportTitle" /></title>
        <style>
          body { font-family: Arial, sans-serif; font-size: 10pt; }
          table { border-collapse: collapse; margin-bottom: 12px; }
          th, td { border: 1px solid #999; padding: 2px 6px; text-align: left; }
          th { background: #ddd; }
          td.num { text-align: right; }
        </style>
      </head>
      <body>
        <xsl:if test="ReportLogo != ''"><img src="{ReportLogo}" alt="" /></xsl:if>
        <h1><xsl:value-of select="$ReportTitle" /></h1>
        <p>Generated on <xsl:value-of select="GeneratedOn" /></p>
        <h2>Customer</h2>
        <table>
          <xsl:for-each select="Settings/Customer">
            <tr><th>Name</th><td><xsl:value-of select="Name" /></td></tr>
            <tr><th>Address</th><td><xsl:value-of select="Address1" /><br /><xsl:value-of select="Address2" /><br /><xsl:value-of select="Address3" /></td></tr>
            <tr><th>Post code</th><td><xsl:value-of select="PostCode" /></td></tr>
            <tr><th>Country</th><td><xsl:value-of select="Country" /></td></tr>
            <tr><th>Telephone / mobile / fax</th><td><xsl:value-of select="Tele" /> / <xsl:value-of select="Mobile" /> / <xsl:value-of select="Fax" /></td></tr>
            <tr><th>Email</th><td><xsl:value-of select="Email" /></td></tr>
          </xsl:for-each>
        </table>
        <h2>Site</h2>
        <table>
          <xsl:for-each select="Settings/Setup">
            <tr><th>Site name</th><td><xsl:value-of select="Name" /></td></tr>
            <tr><th>Created by</th><td><xsl:value-of select="CreatedBy" /></td></tr>
            <tr><th>Created on</th><td><xsl:value-of select="substring(CreatedOn, 1, 10)" /></td></tr>
            <tr><th>Comments</th><td><xsl:value-of select="Comments" /></td></tr>
          </xsl:for-each>
          <tr><th>Product set</th><td><xsl:value-of select="Settings/ProductSet" /></td></tr>
        </table>
        <h2>Products</h2>
        <table>
          <tr><th>Product</th><th>Description</th><th>Quantity</th></tr>
          <xsl:for-each select="Settings/Products/Product[TotalQuantity &gt; 0]">
            <tr><td><xsl:value-of select="ProductID" /></td><td><xsl:value-of select="Description" /></td>
              <td class="num"><xsl:value-of select="TotalQuantity" /></td></tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
