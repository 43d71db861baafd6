<?xml version="1.0" encoding="utf-8"?>
<!-- Loop calculation report of a fire panel (FireReport, type LoopCalc): turns a CalcResultData document into an HTML page. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes" />
  <xsl:param name="ReportTitle" select="'Load Report'" />

  <xsl:template match="/CalcResultData">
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
        <xsl:apply-templates select="Site" />
        <xsl:apply-templates select="Panels/PanelData" />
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
  </xsl:template>

  <xsl:template match="PanelData">
    <h2><xsl:value-of select="General/Title" /> - <xsl:value-of select="General/ProductIDAndName" /></h2>
    <table>
      <tr><th>Panel type</th><td><xsl:value-of select="General/TypeName" /></td></tr>
      <tr><th>State</th><td style="background:{General/StateColourHTML}"><xsl:value-of select="General/State" /></td></tr>
      <tr><th>Battery standby / alarm time</th><td><xsl:value-of select="General/BatteryStandbyTime" /> / <xsl:value-of select="General/BatteryAlarmTime" /></td></tr>
      <tr><th>Battery needed / fitted (Ah)</th><td><xsl:value-of select="General/BatteryPower" /> / <xsl:value-of select="General/BatteryMax" /></td></tr>
      <tr><th>Conventional sounder current (A)</th><td><xsl:value-of select="General/ConvSounderCurrent" /></td></tr>
    </table>
    <table>
      <tr><th>Current (A)</th><th>Panel</th><th>Aux boards</th><th>Loops</th><th>Total</th></tr>
      <tr><th>Quiescent</th><td class="num"><xsl:value-of select="General/PanelCurrentIdle" /></td><td class="num"><xsl:value-of select="General/AuxCurrentIdle" /></td>
        <td class="num"><xsl:value-of select="General/LoopsCurrentIdle" /></td><td class="num"><xsl:value-of select="General/TotalCurrentIdle" /></td></tr>
      <tr><th>Alarm</th><td class="num"><xsl:value-of select="General/PanelCurrentAlarm" /></td><td class="num"><xsl:value-of select="General/AuxCurrentAlarm" /></td>
        <td class="num"><xsl:value-of select="General/LoopsCurrentAlarm" /></td><td class="num"><xsl:value-of select="General/TotalCurrentAlarm" /></td></tr>
    </table>
    <xsl:if test="ConventionalSounders/SubDevice | AuxBoards/SubDevice">
      <table>
        <tr><th>Panel powered product</th><th>Amount</th></tr>
        <xsl:for-each select="ConventionalSounders/SubDevice | AuxBoards/SubDevice">
          <tr><td><xsl:value-of select="ProductDescription" /></td><td class="num"><xsl:value-of select="Amount" /></td></tr>
        </xsl:for-each>
      </table>
    </xsl:if>
    <table>
      <tr><th>Loop</th><th>State</th><th>Devices</th><th>Sounders</th><th>I/O</th><th>ZMU</th><th>LEDs lit</th><th>Cable</th><th>Length (m)</th>
        <th>Drop quiescent (V)</th><th>Drop alarm (V)</th><th>Drop allowed (V)</th><th>Current quiescent (A)</th><th>Current alarm (A)</th>
        <th>Quiescent load</th><th>Alarm load</th><th>Addresses</th></tr>
      <xsl:for-each select="Loops/LoopStats[Enabled = 'true']">
        <tr><td><xsl:value-of select="Title" /></td><td style="background:{StateColourHTML}"><xsl:value-of select="State" /></td>
          <td class="num"><xsl:value-of select="DeviceCount" /></td><td class="num"><xsl:value-of select="SounderDeviceCount" /></td>
          <td class="num"><xsl:value-of select="IODeviceCount" /></td><td class="num"><xsl:value-of select="ZMUDeviceCount" /></td>
          <td class="num"><xsl:value-of select="LEDsIlluminated" /></td><td><xsl:value-of select="CableType" /></td>
          <td class="num"><xsl:value-of select="CableLength" /></td><td class="num"><xsl:value-of select="VoltageDropNormal" /></td>
          <td class="num"><xsl:value-of select="VoltageDropAlarm" /></td><td class="num"><xsl:value-of select="VoltageDropMax" /></td>
          <td class="num"><xsl:value-of select="CurrentNormal" /></td><td class="num"><xsl:value-of select="CurrentAlarm" /></td>
          <td style="background:{IdlePercentColourHTML}"><xsl:value-of select="IdlePercent" /></td>
          <td style="background:{AlarmPercentColourHTML}"><xsl:value-of select="AlarmPercent" /></td>
          <td style="background:{DevicesPercentColourHTML}"><xsl:value-of select="DevicesPercent" /></td></tr>
      </xsl:for-each>
    </table>
    <xsl:for-each select="LoopDevices/LoopDevicesData[Enabled = 'true']">
      <h3><xsl:value-of select="Title" /></h3>
      <table>
        <tr><th>Address</th><th>Type</th><th>Product</th><th>Length to next (m)</th><th>Quiescent drop (V) / current (A)</th><th>Alarm drop (V) / current (A)</th></tr>
        <xsl:for-each select="Devices/DeviceData">
          <tr><td class="num"><xsl:value-of select="Address" /></td><td><xsl:value-of select="TypeDesc" /></td><td><xsl:value-of select="ProductDescription" /></td>
            <td class="num"><xsl:value-of select="LengthToNext" /></td><td><xsl:value-of select="ResultsIdle" /></td><td><xsl:value-of select="ResultsAlarm" /></td></tr>
        </xsl:for-each>
      </table>
    </xsl:for-each>
  </xsl:template>
</xsl:stylesheet>
