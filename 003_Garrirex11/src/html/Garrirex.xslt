<?xml version="1.0" encoding="utf-8"?>
<!--
  The billed frequency (Garrirex) report's XML (GarrirexReportList.ToReportXml) as one HTML table, for the
  report screen's "Save To Excel": frmReportOptionsMin loads ./html/Garrirex.xslt, writes the result as an
  .mht and Excel saves that as .xlsx. One row a code, with each data set's frequency and share.
-->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>

  <xsl:template match="/table">
    <html>
      <head>
        <title><xsl:value-of select="Header/Title"/></title>
      </head>
      <body>
        <h2><xsl:value-of select="Header/Title"/></h2>
        <p><xsl:value-of select="Header/OfficeName"/></p>
        <p>Year: <xsl:value-of select="Header/DataYear"/>, Sampling: <xsl:value-of select="Header/DataSampling"/> months</p>
        <table border="1">
          <tr>
            <th>Service Type</th>
            <th>Subservice Type</th>
            <th>Code</th>
            <xsl:for-each select="DataSetNames/*">
              <th><xsl:value-of select="."/></th>
              <th>Percent</th>
            </xsl:for-each>
          </tr>
          <xsl:for-each select="ReportInformation/data">
            <xsl:variable name="row" select="."/>
            <tr>
              <td><xsl:value-of select="ServiceType/Column/Value"/></td>
              <td><xsl:value-of select="SubServiceType/Column/Value"/></td>
              <td><xsl:value-of select="Code/Column/Value"/></td>
              <xsl:for-each select="/table/DataSetNames/*">
                <xsl:variable name="i" select="position()"/>
                <td><xsl:value-of select="$row/*[name() = concat('Dataset', $i, 'Frequency')]/Column/Value"/></td>
                <td><xsl:value-of select="format-number($row/*[name() = concat('Dataset', $i, 'Percent')]/Column/Value, '0.00%')"/></td>
              </xsl:for-each>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
