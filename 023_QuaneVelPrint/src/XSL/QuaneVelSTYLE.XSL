<?xml version="1.0" encoding="utf-8"?>
<!-- Project print: turns the PROJECT/NODE list of clsProjectPrint into an HTML table (or an
     attribute list). The parameters are set from the print settings; $(...) are language texts. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:param name="parParsView">table</xsl:param>
  <xsl:param name="parGridLines">1</xsl:param>
  <xsl:param name="parGraphics">1</xsl:param>
  <xsl:param name="parAttrNames">1</xsl:param>
  <xsl:param name="parDepthIndent">20</xsl:param>
  <xsl:param name="parDeviceTag">1</xsl:param>
  <xsl:param name="parAddress">1</xsl:param>
  <xsl:param name="parChannel">1</xsl:param>
  <xsl:param name="parDeviceType">1</xsl:param>
  <xsl:param name="parDevice">0</xsl:param>
  <xsl:param name="parManufacturer">1</xsl:param>
  <xsl:param name="parGenerated">0</xsl:param>
  <xsl:param name="parLastChanged">0</xsl:param>
  <xsl:param name="parComment">0</xsl:param>

  <xsl:template match="/PROJECT">
    <html>
      <body>
        <xsl:choose>
          <xsl:when test="normalize-space($parParsView) = 'attrlist'">
            <xsl:for-each select="NODE">
              <p style="margin-left:{number(@depth) * number($parDepthIndent)}px">
                <b><xsl:value-of select="@caption"/></b>
                <xsl:call-template name="attr"><xsl:with-param name="on" select="$parDeviceTag"/><xsl:with-param name="name">$(DeviceTag)</xsl:with-param><xsl:with-param name="value" select="@tag"/></xsl:call-template>
                <xsl:call-template name="attr"><xsl:with-param name="on" select="$parAddress"/><xsl:with-param name="name">$(Address)</xsl:with-param><xsl:with-param name="value" select="@address"/></xsl:call-template>
                <xsl:call-template name="attr"><xsl:with-param name="on" select="$parChannel"/><xsl:with-param name="name">$(Channel)</xsl:with-param><xsl:with-param name="value" select="@channel"/></xsl:call-template>
                <xsl:call-template name="attr"><xsl:with-param name="on" select="$parDeviceType"/><xsl:with-param name="name">$(DeviceType)</xsl:with-param><xsl:with-param name="value" select="@devicetype"/></xsl:call-template>
                <xsl:call-template name="attr"><xsl:with-param name="on" select="$parDevice"/><xsl:with-param name="name">$(Device)</xsl:with-param><xsl:with-param name="value" select="@device"/></xsl:call-template>
                <xsl:call-template name="attr"><xsl:with-param name="on" select="$parManufacturer"/><xsl:with-param name="name">$(Manufacturer)</xsl:with-param><xsl:with-param name="value" select="@manufacturer"/></xsl:call-template>
              </p>
            </xsl:for-each>
          </xsl:when>
          <xsl:otherwise>
            <table border="{normalize-space($parGridLines)}" cellspacing="0">
              <xsl:if test="normalize-space($parAttrNames) = '1'">
                <tr>
                  <th>$(Name)</th>
                  <xsl:if test="normalize-space($parDeviceTag) = '1'"><th>$(DeviceTag)</th></xsl:if>
                  <xsl:if test="normalize-space($parAddress) = '1'"><th>$(Address)</th></xsl:if>
                  <xsl:if test="normalize-space($parChannel) = '1'"><th>$(Channel)</th></xsl:if>
                  <xsl:if test="normalize-space($parDeviceType) = '1'"><th>$(DeviceType)</th></xsl:if>
                  <xsl:if test="normalize-space($parDevice) = '1'"><th>$(Device)</th></xsl:if>
                  <xsl:if test="normalize-space($parManufacturer) = '1'"><th>$(Manufacturer)</th></xsl:if>
                </tr>
              </xsl:if>
              <xsl:for-each select="NODE">
                <tr>
                  <td style="padding-left:{number(@depth) * number($parDepthIndent)}px"><xsl:value-of select="@caption"/></td>
                  <xsl:if test="normalize-space($parDeviceTag) = '1'"><td><xsl:value-of select="@tag"/></td></xsl:if>
                  <xsl:if test="normalize-space($parAddress) = '1'"><td><xsl:value-of select="@address"/></td></xsl:if>
                  <xsl:if test="normalize-space($parChannel) = '1'"><td><xsl:value-of select="@channel"/></td></xsl:if>
                  <xsl:if test="normalize-space($parDeviceType) = '1'"><td><xsl:value-of select="@devicetype"/></td></xsl:if>
                  <xsl:if test="normalize-space($parDevice) = '1'"><td><xsl:value-of select="@device"/></td></xsl:if>
                  <xsl:if test="normalize-space($parManufacturer) = '1'"><td><xsl:value-of select="@manufacturer"/></td></xsl:if>
                </tr>
              </xsl:for-each>
            </table>
          </xsl:otherwise>
        </xsl:choose>
      </body>
    </html>
  </xsl:template>

  <xsl:template name="attr">
    <xsl:param name="on"/>
    <xsl:param name="name"/>
    <xsl:param name="value"/>
    <xsl:if test="normalize-space($on) = '1'"><br/><xsl:value-of select="$name"/>: <xsl:value-of select="$value"/></xsl:if>
  </xsl:template>
</xsl:stylesheet>
